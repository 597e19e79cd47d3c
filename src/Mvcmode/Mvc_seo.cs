using System;

namespace Mvcmode
{
    /// <summary>Title, keywords and description of a kind of page (mvc_seo).</summary>
    public class Mvc_seo
    {
        public string Title { get; set; }
        public string Keywords { get; set; }
        public string Description { get; set; }
    }
}
