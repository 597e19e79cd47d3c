/*
 * Checks the /jquery endpoints that reading pages call, against the shared running site from the
 * "site" collection fixture. Each test compares a reply's text with the database rows the call
 * changed, read back through Site.Scalar. Most tests make their own data, either a Paper on a date
 * of their own or rows inserted with Site.Sql. Ids are then read back with max(id), which holds
 * only because the assembly turns off parallel test runs. LoginSite starts a separate copy of the
 * site whose settings require sign-in, and the paywall test uses that copy.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Reader tools of the Jquery controller: counters, likes, ratings, ads, scripts, speech.</summary>
    [Collection("site")]
    public class ReaderToolsTests
    {
        /// <summary>
        /// Shared with every other class in the "site" collection, so rows written here stay
        /// visible to them.
        /// </summary>
        readonly Site site;

        public ReaderToolsTests(SiteFixture f) { site = f.Site; }

        [Fact]
        public void HitsLikesAndClicksAreCounted()
        {
            Paper p = new Paper("2034-01-11", "T");
            // The hit and like endpoints take the mvc_info id behind an article, not the e_news
            // id, so it is looked up from the second news entry.
            int infoid = Site.Scalar("select infoid from e_news where id=" + p.News[1]);
            int status;
            // Site.Get follows no redirects and also reads the bodies of error replies; status is
            // not checked here.
            Assert.Equal("//", site.Get("/jquery/updatehits?infoid=" + infoid, out status));
            Browser b = new Browser(site);
            // Both likes come from one Browser, and the expected goods of 2 shows a repeat from
            // the same reader is still counted.
            b.Post("/jquery/articlegood", new Dictionary<string, string> { { "id", infoid.ToString() } });
            b.Post("/jquery/articlegood", new Dictionary<string, string> { { "id", infoid.ToString() } });
            // A total is checked: the hits the row held before the call come from how Paper sets
            // it up, so changing either moves this number.
            Assert.Equal(10, Site.Scalar("select hits from mvc_info where id=" + infoid));
            Assert.Equal(2, Site.Scalar("select goods from mvc_info where id=" + infoid));
            // The link row is inserted directly; one linkcount call is expected to leave its hits
            // at 1 and return that count as text.
            Site.Sql("insert into e_link (linkname,linkurl) values ('友情链接','http://127.0.0.1/')");
            // max(id) is the row just inserted only because tests run one at a time.
            int link = Site.Scalar("select max(id) from e_link");
            Assert.Equal("1", site.Get("/jquery/linkcount?linkid=" + link, out status));
            Assert.Equal(1, Site.Scalar("select hits from e_link where id=" + link));
        }

        [Fact]
        public void PageRatingCountsOncePerReader()
        {
            Paper p = new Paper("2034-01-12", "R");
            Browser b = new Browser(site);
            // The reply is average:count, so a first rating of 4 gives 4:1.
            Assert.Equal("4:1", b.Get("/jquery/update_point?banid=" + p.Page1 + "&point=4"));
            // A second rating from the same Browser is refused with an empty reply and does not
            // change the score.
            Assert.Equal("", b.Get("/jquery/update_point?banid=" + p.Page1 + "&point=2"));
            // A fresh Browser counts as a new reader: (4 + 2) / 2 = 3 over 2 ratings gives 3:2.
            Assert.Equal("3:2", new Browser(site).Get("/jquery/update_point?banid=" + p.Page1 + "&point=2"));
        }

        [Fact]
        public void AdShowsInItsPositionAndCountsClicks()
        {
            // The position's classen, toptest, is the key that getad is called with below.
            Site.Sql("insert into mvc_adtype (classname,classen) values ('顶部','toptest')");
            // The subquery ties the ad to the position row inserted just above.
            Site.Sql("insert into mvc_ad (typeid,adtitle,adlink) values ((select max(id) from mvc_adtype),'测试广告甲','http://127.0.0.1/ad')");
            int ad = Site.Scalar("select max(id) from mvc_ad");
            int status;
            string page = site.Get("/jquery/getad/toptest", out status);
            Assert.Contains("测试广告甲", page);
            // adcount takes the ad id under the parameter name linkid, as linkcount does, and
            // answers with the new count.
            Assert.Equal("1", site.Get("/jquery/adcount?linkid=" + ad, out status));
            Assert.Equal(1, Site.Scalar("select hits from mvc_ad where id=" + ad));
        }

        [Fact]
        public void ReadingNeedsNoLoginUnlessTheSettingsSaySo()
        {
            int status;
            // Under the shared site's settings feeright returns an empty body; LoginRequiredTests
            // makes the same call on a copy that requires sign-in.
            Assert.Equal("", site.Get("/jquery/feeright?issuedate=2034-01-11&qiid=1&numid=2", out status));
        }

        [Fact]
        public void CreditAndTitleScriptsNameTheEdition()
        {
            int status;
            // powerby returns script carrying the free edition's notice, and readtitle checks the
            // page title with indexOf on the edition name.
            Assert.Contains("免费版请不要修改软件版权标识", site.Get("/jquery/powerby", out status));
            Assert.Contains("indexOf('免费版')<0", site.Get("/jquery/readtitle", out status));
        }

        [Fact]
        public void ReadingPagesCarryTheCreditThePowerbyScriptAccepts()
        {
            Paper p = new Paper("2034-01-15", "W");
            int status;
            // The credit that powerby accepts is read from its powerstr variable, so the test
            // holds no copy of that text.
            string accepted = Regex.Match(site.Get("/jquery/powerby", out status), "var powerstr = '(.*?)';").Groups[1].Value;
            // The issue's front, its first page and its second article are each expected to carry
            // the same credit.
            foreach (string url in new[] { p.Path, p.PageUrl(p.Page1, "01"), p.Path + "/" + p.News[1] + ".html" })
            {
                string page = site.Get(url, out status);
                Assert.Contains("jquery/powerby", page);
                // Only the span with id powerby is compared, and case is ignored on both sides.
                Assert.Equal(accepted.ToLower(), Regex.Match(page, "<span id=\"powerby\">(.*?)</span>").Groups[1].Value.ToLower());
            }
        }

        [Fact]
        public void SpeechIsRefusedInTheFreeEditionAndBehindTheCheckPlaysAtThePlayersAddress()
        {
            Paper p = new Paper("2034-01-13", "S");
            int status;
            // In the free edition outputwav answers with no right! rather than audio.
            Assert.Contains("no right!", site.Get("/jquery/outputwav?id=" + p.News[2], out status));
            // Where Outputwav writes the file and where its players point.
            string address = Mvccom.SpeakThread.Wavfolder + "article_" + p.News[2] + ".wav";
            // The file is written under src because the reply below fetches it from the site at
            // the same address.
            string wav = System.IO.Path.Combine(Site.Root, "src", address);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(wav));
            // A file left from an earlier run is removed, so the size and RIFF checks see only
            // this run's output.
            if (System.IO.File.Exists(wav)) System.IO.File.Delete(wav);
            // SpeakThread runs in the test process, not through the refused endpoint; it takes the
            // title, an HTML body, the target path and a session id.
            Mvccom.SpeakThread s = new Mvccom.SpeakThread { Titlestr = "球赛", Bodystr = "<p>今天的比赛很精彩。</p>", Wulipath = wav, Sessionid = "t1" };
            s.SpeakChinaThread();
            // Polls for at most 100 × 100 ms = 10 s while State is still "0".
            for (int i = 0; i < 100 && s.State == "0"; i++) System.Threading.Thread.Sleep(100);
            // Joining Msg and State checks both at once: an empty Msg with State "1" gives "1",
            // and any message shows up in the failure.
            Assert.Equal("1", s.Msg + s.State);
            Assert.True(new System.IO.FileInfo(wav).Length > 1000);
            // A WAV file begins with the ASCII bytes RIFF, which survive the UTF-8 read that
            // Site.Get does.
            Assert.StartsWith("RIFF", site.Get("/" + address, out status));
            Assert.Equal(200, status);
        }

        [Fact]
        public void CalendarListsYearsMonthsAndIssues()
        {
            // Only the issue rows are needed, so the Paper object is not kept.
            new Paper("2034-02-14", "C");
            // Year and month rows are inserted by hand, because the year and month endpoints are
            // expected to list from these tables.
            Site.Sql("insert into e_allyear (cyear) values (2034)");
            Site.Sql("insert into e_allmonth (cyear,cmonth) values (2034,2)");
            Browser b = new Browser(site);
            Assert.Contains("{ \"year\": \"2034\"", b.Post("/jquery/year", new Dictionary<string, string>()));
            Assert.Contains("{ \"month\": \"2\"", b.Post("/jquery/month", new Dictionary<string, string> { { "year", "2034" } }));
            string qi = b.Post("/jquery/monthqi", new Dictionary<string, string> { { "year", "2034" }, { "month", "2" } });
            // qilink has the form /content/yyyy-MM/dd.
            Assert.Contains("\"qilink\": \"/content/2034-02/14\"", qi);
            // totalqi is written out in Chinese numerals; 2034-02-14 is day 31 + 14 = 45, matching
            // issue numbers equal to DayOfYear in ReadingTests.
            Assert.Contains("\"totalqi_zh\": \"四十五\"", qi);
            Assert.Contains("14", b.Post("/jquery/dayslist", new Dictionary<string, string> { { "year", "2034" }, { "month", "2" } }));
        }
    }

    public class LoginSite : SettingSite
    {
        /// <summary>
        /// Port 18087; before the second start the mulattr setting's isuserlogin:0 is replaced with
        /// isuserlogin:1.
        /// </summary>
        public LoginSite() : base("login", 18087, "mulattr=replace(mulattr,'isuserlogin:0','isuserlogin:1')") { }
    }

    /// <summary>A site whose settings require readers to sign in (e_setting isuserlogin 1).</summary>
    public class LoginRequiredTests : IClassFixture<LoginSite>
    {
        readonly LoginSite f;

        public LoginRequiredTests(LoginSite f) { this.f = f; }

        [Fact]
        public void PaywallScriptSendsAReaderWhoIsNotSignedInToLogin()
        {
            int status;
            // The date and Paper.Id are those of the issue SettingSite created for this copy.
            string js = f.Site.Get("/jquery/feeright?issuedate=2033-08-19&qiid=" + f.Paper.Id + "&numid=2", out status);
            // The reply is script that sends the browser to the login page with fromurl set.
            Assert.Contains("window.location.href='/account/login?fromurl=", js);
        }
    }
}
