using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Caching;

namespace FeiShareLibrary
{
    /// <summary>
    /// Shared helpers: site paths and switches from appSettings, caching, conversions and short
    /// status pages.
    /// </summary>
    public static class Fun
    {
        static string Setting(string name, string fallback)
        {
            string v = ConfigurationManager.AppSettings[name];
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>The application's virtual directory, always ending with "/".</summary>
        public static string Webdirectory
        {
            get
            {
                string v = HttpRuntime.AppDomainAppVirtualPath ?? "/";
                return v.EndsWith("/") ? v : v + "/";
            }
        }

        /// <summary>The management area's folder.</summary>
        public static string ManageDirectory { get { return Setting("ManageDirectory", "admin"); } }

        /// <summary>The folder that uploaded and generated files are saved under.</summary>
        public static string Savedata { get { return Setting("Savedata", "Savedata"); } }

        /// <summary>The site's address with scheme, host and port, ending with the web directory.</summary>
        public static string GetWeburl
        {
            get
            {
                HttpContext ctx = HttpContext.Current;
                if (ctx == null) return Webdirectory;
                Uri u = ctx.Request.Url;
                return u.Scheme + "://" + u.Authority + Webdirectory;
            }
        }

        /// <summary>The public address of the paper; the site's own address unless set.</summary>
        public static string PaperWebUrl { get { return Setting("PaperWebUrl", GetWeburl); } }

        /// <summary>1 when the program runs on Linux or another Unix.</summary>
        public static int IsLinux { get { return Path.DirectorySeparatorChar == '/' ? 1 : 0; } }

        public static string IsMobileWeb { get { return Setting("IsMobileWeb", "0"); } }

        public static string Isnews { get { return Data.Isnews; } }

        /// <summary>"1" logs missing pages and leaves server errors to ASP.NET's own page.</summary>
        public static string Islocal { get { return Setting("Islocal", "0"); } }

        public static object GetCache(string name)
        {
            return HttpRuntime.Cache[name];
        }

        public static void SetCacheDays(string name, string value, int days)
        {
            HttpRuntime.Cache.Insert(name, value, null, DateTime.Now.AddDays(days), Cache.NoSlidingExpiration);
        }

        public static string Urlencode(string s)
        {
            return HttpUtility.UrlEncode(s);
        }

        static void Status(int code, string msg)
        {
            HttpResponse r = HttpContext.Current.Response;
            r.Clear();
            r.StatusCode = code;
            r.ContentType = "text/html";
            r.Charset = "utf-8";
            r.Write(msg);
        }

        public static void To404(string msg) { Status(404, msg); }

        public static void To403(string msg) { Status(403, msg); }

        public static void To301mvc(string url)
        {
            HttpResponse r = HttpContext.Current.Response;
            r.Clear();
            r.StatusCode = 301;
            r.AddHeader("Location", url);
        }

        /// <summary>The visitor's address, taking the first forwarded address when a proxy gives one.</summary>
        public static string GetRealIP()
        {
            HttpRequest req = HttpContext.Current.Request;
            string ip = req.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (!string.IsNullOrEmpty(ip))
                ip = ip.Split(',')[0].Trim();
            if (string.IsNullOrEmpty(ip))
                ip = req.UserHostAddress ?? "";
            return ip;
        }

        /// <summary>Plain text as HTML: line breaks become br tags.</summary>
        public static string Textout(string s)
        {
            if (s == null) return "";
            return s.Replace("\r\n", "\n").Replace("\n", "<br />");
        }

        public static int Toint(string s)
        {
            int i;
            return int.TryParse((s ?? "").Trim(), out i) ? i : 0;
        }

        /// <summary>The page encoding.</summary>
        public static string Webcode { get { return "utf-8"; } }

        /// <summary>The visitor's own address as the server sees it.</summary>
        public static string GetIP()
        {
            return HttpContext.Current.Request.UserHostAddress ?? "";
        }

        /// <summary>The MD5 hash of the UTF-8 text as 32 lower-case hex digits.</summary>
        public static string Md5(string s)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] b = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s ?? ""));
                return BitConverter.ToString(b).Replace("-", "").ToLower();
            }
        }

        /// <summary>A name or password as typed: trimmed, with quotes, angle brackets and semicolons removed.</summary>
        public static string userrep(string s)
        {
            if (s == null) return "";
            foreach (string c in new[] { "'", "\"", "<", ">", ";", "--" })
                s = s.Replace(c, "");
            return s.Trim();
        }

        /// <summary>Free text as typed: trimmed, with markup characters made harmless.</summary>
        public static string haorep(string s)
        {
            if (s == null) return "";
            return s.Trim().Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        /// <summary>The first len characters, with "..." when the text is longer.</summary>
        public static string leftmore(string s, int len)
        {
            s = s ?? "";
            return s.Length > len ? s.Substring(0, len) + "..." : s;
        }

        public static DateTime Totime(string s)
        {
            DateTime d;
            return DateTime.TryParse((s ?? "").Trim(), out d) ? d : DateTime.MinValue;
        }
    }
}
