using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Caching;
using FeiShareLibrary;
using Mvccom;
using Mvcmode;
using Newtonsoft.Json.Linq;

namespace Mvcbll
{
    /// <summary>
    /// WeChat JS-SDK support: the access token and the JS-API ticket from the WeChat server at
    /// the setting WeixinApi (kept in the cache while they are valid), and the signature of a page.
    /// </summary>
    public class Weixinbll
    {
        static string Setting(string name)
        {
            return ConfigurationManager.AppSettings[name] ?? "";
        }

        /// <summary>The server's answer for name, from the cache while it is valid, else fetched from url.</summary>
        static string Cached(string name, string url, string field)
        {
            string json = HttpRuntime.Cache[name] as string;
            if (json != null) return json;
            json = HttpService.Get(url);
            JObject o = JObject.Parse(json);
            if (o[field] != null)
                HttpRuntime.Cache.Insert(name, json, null, DateTime.Now.AddSeconds((int?)o["expires_in"] - 200 ?? 7000), Cache.NoSlidingExpiration);
            return json;
        }

        public string getAccessTokenJsonstring()
        {
            return Cached("weixin_accesstoken", Setting("WeixinApi") + "cgi-bin/token?grant_type=client_credential&appid="
                + HttpUtility.UrlEncode(Setting("WeixinAppId")) + "&secret=" + HttpUtility.UrlEncode(Setting("WeixinAppSecret")), "access_token");
        }

        public string getJsApiTicketJsonstring()
        {
            string token = (string)JObject.Parse(getAccessTokenJsonstring())["access_token"];
            return Cached("weixin_jsapiticket", Setting("WeixinApi") + "cgi-bin/ticket/getticket?type=jsapi&access_token=" + HttpUtility.UrlEncode(token), "ticket");
        }

        /// <summary>1 when the caller's address is one of the setting WeixinAllowIP (comma separated).</summary>
        public int IsallowIP()
        {
            string ip = Fun.GetIP();
            foreach (string s in Setting("WeixinAllowIP").Split(','))
                if (s.Trim() == ip) return 1;
            return 0;
        }

        /// <summary>The sign package for the current page.</summary>
        public Weixin getSignPackage()
        {
            return getSignPackage(HttpContext.Current.Request.Url.ToString());
        }

        public Weixin getSignPackage(string url)
        {
            string ticket = (string)JObject.Parse(getJsApiTicketJsonstring())["ticket"];
            Weixin w = new Weixin();
            w.appId = Setting("WeixinAppId");
            w.url = url;
            w.timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            w.nonceStr = Guid.NewGuid().ToString("N").Substring(0, 16);
            w.rawString = "jsapi_ticket=" + ticket + "&noncestr=" + w.nonceStr + "&timestamp=" + w.timestamp + "&url=" + url;
            using (SHA1 sha = SHA1.Create())
                w.signature = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(w.rawString))).Replace("-", "").ToLower();
            return w;
        }
    }
}
