using System;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>The address of an article.</summary>
    public static class Linknews
    {
        public static string detail(int newsid, string issuedate, int type, int page)
        {
            DateTime d = Fun.Totime(issuedate);
            return Fun.Webdirectory + "content/" + d.ToString("yyyy-MM") + "/" + d.ToString("dd") + "/" + newsid + ".html";
        }
    }
}
