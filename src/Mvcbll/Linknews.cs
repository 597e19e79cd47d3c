using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The address of an article.</summary>
    public static class Linknews
    {
        /// <summary>
        /// The article's page under its issue's date, e.g. /content/2020-01/05/12.html, or its
        /// page number page when above 1 (12_2.html); type is not used.
        /// </summary>
        public static string detail(int newsid, string issuedate, int type, int page)
        {
            DateTime d = Fun.Totime(issuedate);
            return Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd") + "/" + newsid + (page > 1 ? "_" + page : "") + ".html";
        }
    }
}
