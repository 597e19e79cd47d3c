using System;
using System.Web;
using FeiShareLibrary;

namespace Mvcbll
{
    /// <summary>
    /// The edition's limits. The free edition has no trial period, so it never finishes.
    /// </summary>
    public static class VersionLimit
    {
        /// <summary>Empty while the copy may run; a message (longer than five characters) once a trial has ended.</summary>
        public static string TrialFinish()
        {
            return "";
        }

        /// <summary>
        /// Refuses a function that the free edition does not include: tells the manager msg, if any,
        /// and sends them to ProductLimit.aspx, which names the function by its code.
        /// </summary>
        public static void FreeLimit(string page, string msg, string code)
        {
            if (Data.ProductType > 0) return;
            HttpResponse r = HttpContext.Current.Response;
            r.Clear();
            r.Write("<script>" + (string.IsNullOrEmpty(msg) ? "" : "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');") + "this.location.href='" + Fun.Webdirectory + Fun.ManageDirectory + "/ProductLimit.aspx?from=" + HttpUtility.UrlEncode(code) + "';</script>");
            r.End();
        }

        /// <summary>The message for a function the free edition refuses, by the code FreeLimit passes.</summary>
        public static string LimitMsg(string from)
        {
            string name;
            switch (from)
            {
                case "4": name = "管理角色与权限"; break;
                case "5": name = "管理员管理"; break;
                case "58": name = "评论管理"; break;
                case "84": name = "版面热区编辑"; break;
                default: name = "此功能"; break;
            }
            return "当前为免费版，不支持" + name + "！";
        }

        /// <summary>
        /// Empty while issues and pages may be added; a message (longer than five characters)
        /// once a yearly licence has run out. The free edition has no yearly licence to run out.
        /// </summary>
        public static string ForYearFinish()
        {
            return "";
        }
    }
}
