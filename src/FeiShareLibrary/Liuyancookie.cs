/*
 * Reads and writes visitor cookies whose values are URL-encoded on save and decoded on read, so
 * non-ASCII text and separators survive the cookie header.
 */
using System;
using System.Web;

namespace FeiShareLibrary
{
    /// <summary>The guestbook's remembered name and e-mail address of a visitor.</summary>
    public static class Liuyancookie
    {
        public static string Getcookie(string name)
        {
            HttpCookie c = HttpContext.Current.Request.Cookies[name];
            // A missing cookie reads as an empty string.
            return c == null ? "" : HttpUtility.UrlDecode(c.Value ?? "");
        }

        public static void Savecookie(string name, string value, string domain, int days)
        {
            HttpCookie c = new HttpCookie(name, HttpUtility.UrlEncode(value ?? ""));
            // Path "/" lets every page of the site read the cookie; an empty domain leaves the
            // current host.
            c.Path = "/";
            if (!string.IsNullOrEmpty(domain)) c.Domain = domain;
            // A days value of 0 or less gives an expiry already past, so the browser drops the
            // cookie.
            c.Expires = DateTime.Now.AddDays(days);
            // Set replaces a cookie of the same name already in the response rather than adding a
            // second one.
            HttpContext.Current.Response.Cookies.Set(c);
        }
    }
}
