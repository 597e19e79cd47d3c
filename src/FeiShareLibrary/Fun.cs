using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Caching;
using System.Web.UI;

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

        /// <summary>The cookie domain for sign-in cookies shared with sister sites; empty for this host only.</summary>
        public static string Domain { get { return Setting("Domain", ""); } }

        /// <summary>"1" for an English-language site.</summary>
        public static string Isen { get { return Setting("Isen", "0"); } }

        /// <summary>1 when the request comes from a phone's browser.</summary>
        public static int Ismobile
        {
            get
            {
                HttpContext ctx = HttpContext.Current;
                string ua = ctx == null ? null : ctx.Request.UserAgent;
                return ua != null && Regex.IsMatch(ua, "Mobile|Android|iPhone|iPad|MicroMessenger", RegexOptions.IgnoreCase) ? 1 : 0;
            }
        }

        /// <summary>The id of the latest issue, as the application keeps it in the cache ("lastqiid").</summary>
        public static int Lastqiid
        {
            get { object o = HttpRuntime.Cache["lastqiid"]; return o == null ? 0 : Toint(o.ToString()); }
        }

        /// <summary>The voice espeak-ng reads articles with.</summary>
        public static string SelectVoice { get { return Setting("SelectVoice", "zh"); } }

        public static void SetCache_Minute(string name, string value)
        {
            HttpRuntime.Cache.Insert(name, value, null, DateTime.Now.AddMinutes(1), Cache.NoSlidingExpiration);
        }

        public static void SetCache_Second(string name, string value, int seconds)
        {
            HttpRuntime.Cache.Insert(name, value, null, DateTime.Now.AddSeconds(seconds), Cache.NoSlidingExpiration);
        }

        public static string Urldecode(string s)
        {
            return HttpUtility.UrlDecode(s ?? "");
        }

        /// <summary>Text typed by a visitor: trimmed, with markup characters made harmless.</summary>
        public static string rep(string s)
        {
            return haorep(s);
        }

        public static string left(string s, int len)
        {
            s = s ?? "";
            return len >= s.Length ? s : s.Substring(0, Math.Max(0, len));
        }

        public static string right(string s, int len)
        {
            s = s ?? "";
            return len >= s.Length ? s : s.Substring(s.Length - Math.Max(0, len));
        }

        /// <summary>Markup removed, leaving the text.</summary>
        static string Notags(string s)
        {
            if (s == null) return "";
            s = Regex.Replace(s, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Replace(s, "<[^>]*>", "").Replace("&nbsp;", " ").Trim();
        }

        /// <summary>
        /// Editor text cleaned for storing: of the markup only paragraphs, line breaks, pictures and
        /// page breaks stay (text with no paragraph gets one a line), and each paragraph of text
        /// begins with two full-width spaces.
        /// </summary>
        public static string ClearHTML(string s)
        {
            s = Regex.Replace(Unscripted(s), "<style[^>]*>.*?</style>|<(?!/?(p|br|img)\\b|!-- pagebreak -->)[^>]*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, "<(/?p|br)\\b[^>]*>", m => "<" + m.Groups[1].Value.ToLower() + ">", RegexOptions.IgnoreCase).Trim();
            return Regex.Replace(Paragraphs(s), "<p>(?>(\\s|&nbsp;|\u3000)*)(?=[^<\\s])", "<p>\u3000\u3000");
        }

        /// <summary>Text with no paragraph of its own gets one a line; other text stays as it is.</summary>
        static string Paragraphs(string s)
        {
            if (Regex.IsMatch(s, "<p\\b", RegexOptions.IgnoreCase)) return s;
            return Regex.Replace(s, "[^\\r\\n]+", m => m.Value.Trim() == "" ? "" : "<p>" + m.Value.Trim() + "</p>");
        }

        /// <summary>Text for phones: markup removed, paragraphs kept as line breaks.</summary>
        public static string ClearHTML_ForMobile(string s)
        {
            if (s == null) return "";
            s = Regex.Replace(s, "<(br|/p)[^>]*>", "\n", RegexOptions.IgnoreCase);
            return Notags(s);
        }

        /// <summary>
        /// Edited article text: scripts, frames and event attributes removed, the rest kept; text
        /// with no paragraph of its own gets one a line.
        /// </summary>
        public static string ClearHTMLEdit(string s)
        {
            return Paragraphs(Unscripted(s).Trim());
        }

        static string Unscripted(string s)
        {
            if (s == null) return "";
            s = Regex.Replace(s, "<(script|iframe|object)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Replace(s, "\\son\\w+\\s*=\\s*(\"[^\"]*\"|'[^']*'|[^\\s>]+)", "", RegexOptions.IgnoreCase);
        }

        /// <summary>Markup and line breaks removed.</summary>
        public static string Htmlno(string s)
        {
            return Notags(s).Replace("\r", "").Replace("\n", "");
        }

        /// <summary>Text for XML and attributes: the five special characters escaped.</summary>
        public static string W3c(string s)
        {
            return System.Security.SecurityElement.Escape(s ?? "");
        }

        /// <summary>Text for a JSON string: quotes, backslashes and control characters escaped.</summary>
        public static string String2Json(string s)
        {
            return HttpUtility.JavaScriptStringEncode(s ?? "");
        }

        /// <summary>Writes a script and ends the response.</summary>
        public static void Outscript(string js)
        {
            HttpResponse r = HttpContext.Current.Response;
            r.Write("<script type=\"text/javascript\">" + js + "</script>");
            r.End();
        }

        /// <summary>Writes a script for an MVC action, which then returns an empty result.</summary>
        public static void Outscriptmvc(string js)
        {
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">" + js + "</script>");
        }

        /// <summary>Registers a start-up script on a page under a key.</summary>
        public static void script(string js, Page page, string key)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), key, js, true);
        }

        /// <summary>Shows a message box when the page loads.</summary>
        public static void Alert(string msg, Page page)
        {
            script("alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');", page, "alert");
        }

        /// <summary>The key that Encrypt and DESEncrypt.Decrypt share, from the settings.</summary>
        public static string Encrypt_Pass()
        {
            return Setting("EncryptKey", "Obvavo01");
        }

        /// <summary>DES encryption (key and IV: the first 8 bytes of the key) as base64.</summary>
        public static string Encrypt(string s, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes((key + "00000000").Substring(0, 8));
            using (System.Security.Cryptography.DES des = System.Security.Cryptography.DES.Create())
            using (System.Security.Cryptography.ICryptoTransform t = des.CreateEncryptor(k, k))
            {
                byte[] b = Encoding.UTF8.GetBytes(s ?? "");
                return Convert.ToBase64String(t.TransformFinalBlock(b, 0, b.Length));
            }
        }

        public static DateTime Totime(string s)
        {
            DateTime d;
            return DateTime.TryParse((s ?? "").Trim(), out d) ? d : DateTime.MinValue;
        }
    }
}
