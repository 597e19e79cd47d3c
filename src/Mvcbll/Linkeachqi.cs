/*
 * Builds content/yyyy-MM/dd under the web directory from the issue's date, with no trailing slash
 * or file name.
 */
using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The address of an issue's front page.</summary>
    public static class Linkeachqi
    {
        public static string eachqi(string issuedate, int type)
        {
            DateTime d = Fun.Totime(issuedate);
            return Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd");
        }
    }
}
