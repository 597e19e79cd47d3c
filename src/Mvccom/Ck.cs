/*
 * Removes cookies by overwriting them.
 */
using System;
using System.Web;

namespace Mvccom
{
    /// <summary>Cookie helpers.</summary>
    public static class Ck
    {
        /// <summary>Removes a cookie of this host.</summary>
        public static void DelCookie(string name)
        {
            HttpCookie c = new HttpCookie(name, "");
            c.Path = "/";
            // A past expiry with path / makes the browser discard the site-wide cookie of that
            // name.
            c.Expires = DateTime.Now.AddDays(-1);
            HttpContext.Current.Response.Cookies.Set(c);
        }
    }
}
