using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// A browser-like client of one site: keeps cookies, follows redirects, and posts WebForms
    /// forms back with their hidden fields (__VIEWSTATE, __EVENTVALIDATION...).
    /// </summary>
    public class Browser
    {
        readonly Site site;
        readonly CookieContainer cookies = new CookieContainer();
        public int Status;
        public string Url;
        /// <summary>The User-Agent sent (none by default): the site sends validator scripts to a browser only.</summary>
        public string UserAgent;
        /// <summary>The Referer sent (none by default): the page a link was followed from.</summary>
        public string Referer;

        public Browser(Site site) { this.site = site; }

        /// <summary>The value of a cookie the site set (as the browser would send it), or null.</summary>
        public string Cookie(string name)
        {
            // Cookies are looked up for the site root, as a request to any page there would send
            // them.
            Cookie c = cookies.GetCookies(new Uri("http://127.0.0.1:" + site.Port + "/"))[name];
            return c == null ? null : c.Value;
        }

        /// <summary>Sets a cookie as if the site had set it.</summary>
        public void SetCookie(string name, string value)
        {
            cookies.Add(new Cookie(name, value, "/", "127.0.0.1"));
        }

        public string Get(string path)
        {
            return Encoding.UTF8.GetString(Send(path, null, null));
        }

        public byte[] GetBytes(string path)
        {
            return Send(path, null, null);
        }

        /// <summary>Posts fields as a form (application/x-www-form-urlencoded).</summary>
        public string Post(string path, IDictionary<string, string> fields)
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> f in fields)
                body.Append(body.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? ""));
            return Encoding.UTF8.GetString(Send(path, Encoding.UTF8.GetBytes(body.ToString()), "application/x-www-form-urlencoded"));
        }

        /// <summary>
        /// Fills the form of a WebForms page just read and clicks a button: the page's hidden
        /// fields and its other inputs' current values go with the given ones. Control names are
        /// matched by their ID at the end of the posted name.
        /// </summary>
        public string Submit(string path, string page, string button, IDictionary<string, string> values)
        {
            return Submit(path, page, button, values, null);
        }

        /// <summary>As Submit, with files for the file inputs named (by ID) in files: name and bytes.</summary>
        public string Submit(string path, string page, string button, IDictionary<string, string> values, IDictionary<string, Tuple<string, byte[]>> files)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*>"))
            {
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                // Buttons are left out, so only the button named in the call counts as clicked.
                if (name == null || type == "submit" || type == "button" || type == "image") continue;
                // Unchecked boxes and radios are not sent. A checked checkbox with no value sends
                // "on".
                if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
                form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(page, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The selected attribute may come before or after the value. Only one alternative
                // matches, so joining both groups gives its value; with nothing selected the first
                // option is used, and with no options the value is empty.
                Match sel = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
                Match first = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(sel.Success ? sel.Groups[1].Value + sel.Groups[2].Value : first.Groups[1].Value);
            }
            foreach (Match m in Regex.Matches(page, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            foreach (KeyValuePair<string, string> v in values)
            {
                // The ID is matched against fields already collected, then any name on the page,
                // else used as given. A null value removes the field.
                string key = Find(form.Keys, v.Key) ?? Find(Names(page), v.Key) ?? v.Key;
                if (v.Value == null) form.Remove(key); else form[key] = v.Value;
            }
            // WebForms treats a button as clicked when its name is in the post.
            if (button != null) form[Find(Names(page), button) ?? button] = "submit";
            if (files == null) return Post(path, form);
            // A fresh GUID boundary will not occur in field values or file bytes.
            string boundary = "----form" + Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            Action<string> write = t => { byte[] b = Encoding.UTF8.GetBytes(t); body.Write(b, 0, b.Length); };
            foreach (KeyValuePair<string, string> f in form)
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            foreach (KeyValuePair<string, Tuple<string, byte[]>> f in files)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + (Find(Names(page), f.Key) ?? f.Key) + "\"; filename=\"" + f.Value.Item1
                    + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                body.Write(f.Value.Item2, 0, f.Value.Item2.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");
            return Encoding.UTF8.GetString(Send(path, body.ToArray(), "multipart/form-data; boundary=" + boundary));
        }

        static IEnumerable<string> Names(string page)
        {
            foreach (Match m in Regex.Matches(page, "name=\"([^\"]+)\""))
                yield return WebUtility.HtmlDecode(m.Groups[1].Value);
        }

        static string Find(IEnumerable<string> names, string id)
        {
            foreach (string n in names)
                if (n == id || n.EndsWith("$" + id)) return n;
            return null;
        }

        static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        byte[] Send(string path, byte[] body, string type)
        {
            // Absolute URLs are used as given; paths are taken relative to the site.
            Uri uri = path.StartsWith("http") ? new Uri(path) : new Uri("http://127.0.0.1:" + site.Port + path);
            // At most 10 redirects are followed, then this throws.
            for (int hop = 0; hop < 10; hop++)
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
                req.CookieContainer = cookies;
                req.UserAgent = UserAgent;
                req.Referer = Referer;
                // Redirects are followed here, so each hop's cookies land in the container and Url
                // ends on the final address.
                req.AllowAutoRedirect = false;
                req.Timeout = 120000;
                if (body != null)
                {
                    req.Method = "POST";
                    req.ContentType = type;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException ex) when (ex.Response != null) { resp = (HttpWebResponse)ex.Response; }
                using (resp)
                {
                    Status = (int)resp.StatusCode;
                    Url = uri.ToString();
                    string location = resp.Headers["Location"];
                    if (Status >= 300 && Status < 400 && location != null)
                    {
                        uri = new Uri(uri, location);
                        // A redirected post is followed with a GET and no body.
                        body = null;
                        continue;
                    }
                    using (MemoryStream m = new MemoryStream())
                    {
                        resp.GetResponseStream().CopyTo(m);
                        return m.ToArray();
                    }
                }
            }
            throw new Exception("too many redirects");
        }
    }
}
