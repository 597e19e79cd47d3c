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
        public string Content { get; set; }
        public string Froms { get; set; }
        public string Fromsurl { get; set; }
        public string Author { get; set; }
        public string Reporter { get; set; }
        public string Editer { get; set; }
        public string Auditor { get; set; }
        public string Keywords { get; set; }
        public int Hits { get; set; }
        public int Goods { get; set; }
        public string Tvurl { get; set; }
        public DateTime Edittime { get; set; }
        public bool Isrefer { get; set; }
        public string Referurl { get; set; }
        /// <summary>The ids of the pages the article is on, comma separated.</summary>
        public string Editionids { get; set; }
        /// <summary>The category, as a link to its list.</summary>
        public string Classname { get; set; }
        public string Prelink { get; set; }
        public string Nextlink { get; set; }
        public string Pretitle { get; set; }
        public string Nexttitle { get; set; }
    }
}
