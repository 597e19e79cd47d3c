/*
 * Exercises the JSON API and the helper pages through plain Site.Get requests, seeding issues,
 * pages and articles with SQL and checking the fields of the answers. Issue inserts one issue row
 * and returns its id, which later inserts use to link a page (e_eachedition), an article (e_news)
 * and the page-to-article link (e_newsban). Other facts rebuild the WeChat JS signature from the
 * server's cached ticket, watch updaterelease publish today's hidden issue and then answer 0, and
 * check the server-info page, the page proxy and the answers of two services.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The API for apps and the public helper pages.</summary>
    [Collection("site")]
    public class ApiTests
    {
        readonly Site site;

        public ApiTests(SiteFixture f) { site = f.Site; }

        /// <summary>
        /// date must be in yyyy-MM-dd form: the year is taken from its first four characters, and
        /// month and day are stored as 1. The id comes from max(id), which holds as long as no
        /// other issue is inserted meanwhile.
        /// </summary>
        static int Issue(string date, int totalqi, bool shown)
        {
            Site.Sql("insert into e_eachqi (totalqi,nowyear,nowmonth,nowday,issuedate,isshow) values (" + totalqi + "," + date.Substring(0, 4) + ",1,1,'" + date + "'," + (shown ? 1 : 0) + ")");
            return Site.Scalar("select max(id) from e_eachqi");
        }

        [Fact]
        public void IssuesAndPagesAsJson()
        {
            int first = Issue("2031-03-01", 7901, true), second = Issue("2031-03-02", 7902, true);
            Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle,pagepic) values (" + second + ",1,'要闻','Savedata/p1.jpg')");
            int page = Site.Scalar("select max(id) from e_eachedition");
            Site.Sql("insert into mvc_info (title,isshow) values ('应用接口的文章',1)");
            Site.Sql("insert into e_news (infoid,qiid,issuedate) values ((select max(id) from mvc_info)," + second + ",'2031-03-02')");
            Site.Sql("insert into e_newsban (newsid,editionid) values ((select max(id) from e_news)," + page + ")");
            int status;
            // allqis must list both new issues, matched on their Id field.
            JArray all = (JArray)JObject.Parse(site.Get("/api/qilist", out status))["allqis"];
            Assert.Contains(all, q => (int)q["Id"] == first);
            Assert.Contains(all, q => (int)q["Id"] == second);
            JObject issue = JObject.Parse(site.Get("/api/pagelist/" + second, out status));
            Assert.Equal(7902, (int)issue["Eachqi"]["Totalqi"]);
            Assert.Equal("要闻", (string)issue["editions"][0]["Pagetitle"]);
            // The relative pagepic stored in the row comes back with a leading slash.
            Assert.Equal("/Savedata/p1.jpg", (string)issue["editions"][0]["Pagepic"]);
            Assert.Equal("应用接口的文章", (string)issue["editions"][0]["Newslist"][0]["Title"]);
            // Issue id 0 is answered with the parameter-error text instead of JSON.
            Assert.Contains("参数错误！", site.Get("/api/pagelist/0", out status));
            Assert.Contains("\"issuedate\":\"2031-03-02\"", site.Get("/api/allqi", out status));
        }

        [Fact]
        public void WeixinSignatureUsesTheServersTicket()
        {
            int status;
            string ticket = (string)JObject.Parse(site.Get("/api/weixincache?cachekey=ticket", out status))["ticket"];
            Assert.False(string.IsNullOrEmpty(ticket));
            JObject sign = JObject.Parse(site.Get("/api/getweixininfo?url=" + Uri.EscapeDataString("http://127.0.0.1/a?b=1"), out status));
            // Rebuilds the string the signature covers: jsapi_ticket, noncestr, timestamp and url,
            // joined in that order with the URL unescaped. Its lower-case SHA-1 hex must equal the
            // returned signature.
            string raw = "jsapi_ticket=" + ticket + "&noncestr=" + sign["nonceStr"] + "&timestamp=" + sign["timestamp"] + "&url=http://127.0.0.1/a?b=1";
            using (SHA1 sha = SHA1.Create())
                Assert.Equal(BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(raw))).Replace("-", "").ToLower(), (string)sign["signature"]);
            Assert.Contains("imgUrl: 'http://127.0.0.1/logo.jpg'", site.Get("/api/weixindemo?pic=" + Uri.EscapeDataString("http://127.0.0.1/logo.jpg"), out status));
        }

        [Fact]
        public void UpdateReleaseShowsTodaysHiddenIssueOnce()
        {
            int id = Issue(DateTime.Now.ToString("yyyy-MM-dd"), 7903, false);
            int status;
            // The first call answers 1 and marks today's hidden issue as shown, which the count
            // below confirms.
            Assert.Equal("1", site.Get("/api/updaterelease", out status).Trim());
            Assert.Equal(1, Site.Scalar("select count(*) from e_eachqi where isshow=1 and id=" + id));
            string again = "";
            // Calls again once a second, up to 60 times, stopping at the first "0". The assert
            // fails if no call ever answers 0.
            for (int i = 0; i < 60 && again != "0"; i++)
            {
                System.Threading.Thread.Sleep(1000);
                again = site.Get("/api/updaterelease", out status).Trim();
            }
            Assert.Equal("0", again);
        }

        [Fact]
        public void ServerInfoAndPageProxy()
        {
            int status;
            Assert.Contains("Sql Server数据库版本: 10.50", site.Get("/Jqueryfile/GetServerinfo.aspx", out status));
            string page = site.Get("/Jqueryfile/HttpsPage.aspx?url=" + Uri.EscapeDataString("http://127.0.0.1:" + site.Port + "/admin/login/Default.aspx") + "&http=https://proxy/", out status);
            Assert.Contains("src=\"https://proxy/../js/admin.js\"", page);
        }
    
        [Fact]
        public void MobileRestartAndDeleteFileAnswerAsTheCodeDoes()
        {
            int status;
            Assert.Contains("没有找到手机版应用程序", site.Get("/services/mobilereset", out status));
            // Deleting a file that was never created still gets the success text.
            Assert.Equal("文件删除成功！", new Browser(site).Post("/services/deletefile", new System.Collections.Generic.Dictionary<string, string> { { "p", "Savedata/none.txt" } }));
        }
    }
}
