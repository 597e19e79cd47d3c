/*
 * Runs browser tests against the magazine fixture site, reading the cover, pages and articles of
 * the Paper issue that the fixture shares with every test in the class. One test rewrites an
 * article's stored neighbour links in the database before reading it.
 */
using System;
using Xunit;

namespace Tests
{
    public class MagazineSite : SettingSite
    {
        public MagazineSite() : base("magazine", 18085, "e_type=8") { }
    }

    /// <summary>A magazine site (e_type 8): the Magazine controller and the Home cover as default page.</summary>
    public class MagazineTests : IClassFixture<MagazineSite>
    {
        readonly Site site;
        readonly Paper p;

        public MagazineTests(MagazineSite f) { site = f.Site; p = f.Paper; }

        [Fact]
        public void HomeAndIssueShowTheCoverWithItsIssues()
        {
            Browser b = new Browser(site);
            foreach (string path in new[] { "/", p.Path })
            {
                string page = b.Get(path);
                // The issue number on the cover is the day of the year of the paper's date, which
                // Paper also stores as totalqi: 2033年8月19日 is day 231, so the link reads 第231期.
                Assert.Contains("<a href=\"" + p.Path + "\">2033年8月19日 第" + p.Date.DayOfYear + "期</a> 刊G", page);
                Assert.Contains("<a href=\"" + p.PageUrl(p.Page1, "01") + "\">", page);
            }
            // The following day has no issue, so that address answers with the no-record message.
            Assert.Contains("数据库没有报刊记录", b.Get("/content/2033-08/20"));
        }

        [Fact]
        public void PageAndArticleReadThroughMagazineAddresses()
        {
            Browser b = new Browser(site);
            string page = b.Get(p.PageUrl(p.Page2, "02"));
            Assert.Contains("第02面：体育G", page);
            Assert.Contains("球赛G", page);
            Assert.DoesNotContain("二条G", page);
            page = b.Get(p.Path + "/" + p.News[0] + ".html");
            Assert.Contains("<h1>头条G</h1>", page);
            Assert.Contains("下半G", page);
            Assert.Contains("下一篇：<a href=\"" + p.Path + "/" + p.News[1] + ".html\">二条G</a>", page);
            Browser blue = new Browser(site);
            blue.Get("/Skin/blue");
            Assert.Contains("&nbsp; 02 面）", blue.Get(p.Path + "/" + p.News[2] + ".html"));
            page = b.Get(p.Path + "/menu");
            Assert.Contains("第02面：体育G", page);
            Assert.Contains("球赛G", page);
        }

        [Fact]
        public void ArticleNeighboursRunAcrossThePagesOfTheIssueWithTheirTitles()
        {
            // The stored nextlink is set to 'no', yet the page is expected to link News[2] on the
            // second page with its title, so the shown neighbours do not come from that column
            // alone.
            Site.Sql("update mvc_info set prelink='" + p.Path + "/" + p.News[0] + ".html',nextlink='no' where id=(select infoid from e_news where id=" + p.News[1] + ")");
            string page = new Browser(site).Get(p.Path + "/" + p.News[1] + ".html");
            Assert.Contains("上一篇：<a href=\"" + p.Path + "/" + p.News[0] + ".html\">头条G</a>", page);
            Assert.Contains("下一篇：<a href=\"" + p.Path + "/" + p.News[2] + ".html\">球赛G</a>", page);
        }
    }
}
