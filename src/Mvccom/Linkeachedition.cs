using System;
using FeiShareLibrary;

namespace Mvccom
{
    /// <summary>The address of a page of an issue.</summary>
    public static class Linkeachedition
    {
        /// <summary>pageen is the page's id and name, e.g. "3_A01".</summary>
        public static string eachedition_d(string issuedate, string pageen, int type)
        {
            DateTime d = Fun.Totime(issuedate);
            return Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd") + "/edition" + pageen + ".html";
        }
    }
}
