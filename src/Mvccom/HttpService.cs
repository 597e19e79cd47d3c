using System;
using System.IO;
using System.Net;
using System.Text;

namespace Mvccom
{
    /// <summary>HTTP requests to other sites.</summary>
    public class HttpService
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
    }
}
