using System;
using System.IO;
using System.Net;
using System.Text;

namespace Mvccom
{
    /// <summary>Requests to other sites and systems.</summary>
    public static class HttpService
    {
        /// <summary>The body of a GET of url, read as UTF-8.</summary>
        public static string Get(string url)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Timeout = 10000;
            using (WebResponse resp = req.GetResponse())
            using (StreamReader r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                return r.ReadToEnd();
        }

        /// <summary>
        /// POSTs JSON to the address and returns the answer's body (the error's text when the
        /// request fails). timeout is in seconds; no client certificate is sent (isUseCert is
        /// not used).
        /// </summary>
        public static string PostJson(string json, string url, bool isUseCert, int timeout, string encoding)
        {
            Encoding enc = Encoding.GetEncoding(encoding);
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.Timeout = timeout * 1000;
                req.ContentType = "application/json; charset=" + encoding;
                byte[] body = enc.GetBytes(json);
                req.ContentLength = body.Length;
                using (Stream s = req.GetRequestStream())
                    s.Write(body, 0, body.Length);
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader r = new StreamReader(resp.GetResponseStream(), enc))
                    return r.ReadToEnd();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
