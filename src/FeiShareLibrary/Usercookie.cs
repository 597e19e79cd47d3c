using System;
using System.Web;
using Mvccom;

namespace FeiShareLibrary
{
    /// <summary>
    /// The signed-in reader's cookies, one cookie per value: URL-encoded, and DES-encrypted with
    /// Fun.Encrypt_Pass() where asked.
    /// </summary>
    public static class Usercookie
    {
        /// <summary>Every cookie a reader's sign-in sets (Usercookie and Packagecookie).</summary>
        static readonly string[] names = { "user_en", "usernick", "userid", "jbid", "realname", "unionid", "packageid", "starttime", "endtime", "memberlogin" };

        static void Set(string name, string value, string domain, DateTime expires)
        {
            HttpCookie c = new HttpCookie(name, HttpUtility.UrlEncode(value ?? ""));
            c.Path = "/";
            if (!string.IsNullOrEmpty(domain)) c.Domain = domain;
            if (expires != DateTime.MinValue) c.Expires = expires;
            HttpContext.Current.Response.Cookies.Set(c);
        }

        /// <summary>The cookie's value, decrypted when decrypt is true; "" when it is missing or unreadable.</summary>
        public static string Getcookie(string name, bool decrypt)
        {
            HttpCookie c = HttpContext.Current.Request.Cookies[name];
            if (c == null || string.IsNullOrEmpty(c.Value)) return "";
            string v = HttpUtility.UrlDecode(c.Value);
            return decrypt ? DESEncrypt.Decrypt(v, Fun.Encrypt_Pass()) : v;
        }

        /// <summary>A cookie for the browser session, encrypted when encrypt is true.</summary>
        public static void Savecookie(string name, string value, string domain, bool encrypt)
        {
            Set(name, encrypt ? Fun.Encrypt(value ?? "", Fun.Encrypt_Pass()) : value, domain, DateTime.MinValue);
        }

        /// <summary>A cookie kept for days, encrypted when encrypt is true.</summary>
        public static void Savecookie(string name, string value, string domain, int days, bool encrypt)
        {
            Set(name, encrypt ? Fun.Encrypt(value ?? "", Fun.Encrypt_Pass()) : value, domain, DateTime.Now.AddDays(days));
        }

        /// <summary>A plain cookie kept for days.</summary>
        public static void SavecookieNopass(string name, string value, string domain, int days)
        {
            Set(name, value, domain, DateTime.Now.AddDays(days));
        }

        /// <summary>Removes the sign-in cookies set for this host.</summary>
        public static void Delcookie()
        {
            Delcookie("");
        }

        /// <summary>Removes the sign-in cookies set for a cookie domain ("" for this host).</summary>
        public static void Delcookie(string domain)
        {
            foreach (string name in names)
                Set(name, "", domain, DateTime.Now.AddDays(-1));
        }
    }
}
