using System;

namespace Mvcmode
{
    /// <summary>An article placed on a page (e_news with its text in mvc_info).</summary>
    public class E_news
    {
        public int Id { get; set; }
        public int Infoid { get; set; }
        public int Qiid { get; set; }
        public int Classid { get; set; }
        public string Title { get; set; }
        public string Jiantitle { get; set; }
        public string SubTitle { get; set; }
        public string Picsmall { get; set; }
        public string Link { get; set; }
        public string Keywords { get; set; }
        public string Content { get; set; }
        public string Froms { get; set; }
        public string Fromsurl { get; set; }
        public string Author { get; set; }
        public string Reporter { get; set; }
        public string Editer { get; set; }
        public string Auditor { get; set; }
        public string Tvurl { get; set; }
    }
}
