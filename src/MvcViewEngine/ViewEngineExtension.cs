/*
 * Reads and stores the visitor's template name. A non-empty skinname cookie wins, then the site
 * setting's E_style, then "default".
 */
using System;
using System.Web;
using Mvcbll;

namespace MvcViewEngine
{
    /// <summary>The visitor's template (skin): chosen by cookie, else the site's template.</summary>
    public static class ViewEngineExtension
    {
        const string cookiename = "skinname";

        public static string GetSelectSkinName(this HttpContextBase context)
        {
            HttpCookie c = context.Request.Cookies[cookiename];
            if (c != null && c.Value != "") return c.Value;
            Mvcmode.E_setting s = E_settingbll.Sitesetting;
            if (s != null && !string.IsNullOrEmpty(s.E_style)) return s.E_style;
            return "default";
        }

        public static void SelectSkin(HttpContextBase context, string skinname)
        {
            HttpCookie c = new HttpCookie(cookiename, skinname);
            // The cookie lasts a year under the site's web directory, so GetSelectSkinName reads
            // it on later requests anywhere under that path.
            c.Expires = DateTime.Now.AddYears(1);
            c.Path = FeiShareLibrary.Fun.Webdirectory;
            context.Response.Cookies.Add(c);
        }
    }
}
