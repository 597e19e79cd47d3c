using System;
using System.Web.UI;
using Mvcbll;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Picks an issue by year, month and issue (posted as qi_year, qi_month, qi_sel) and one of
    /// its pages (eachpage; pagevalue holds Editionid, the pages the article form adds to); the
    /// boxes are filled by admin/js/controls.js from jquery/year, Month, Monthqi and Eachqipage,
    /// starting from the values set here.
    /// </summary>
    public class Date_Qi : UserControl
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Qi { get; set; }
        /// <summary>1 on add and edit forms: with many issues and no year chosen, still offer the issue set.</summary>
        public int Isadd { get; set; }
        /// <summary>1: offer only issues that have pages.</summary>
        public int Isnews { get; set; }
        public string Editionid { get; set; }
        public string Pagename { get; set; }

        protected string Qiname
        {
            get { return Qi > 0 ? E_eachqibll.Eachissuedate(Qi) : ""; }
        }
    }
}
