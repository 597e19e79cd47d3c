/*
 * Reads the site as a visitor does and checks the HTML, status codes and session cookies it
 * returns. It covers the home page, an issue by date, a single page, an article, the issue
 * overview, sections, the day's top articles, the archive and calendar, banned addresses, and the
 * error pages. Tests build an issue with Paper on a date of their own, then change single rows
 * with Site.Sql to reach cases such as a hidden issue or article. Browser is used where cookies or
 * the last status matter. A raw HttpWebRequest is used where headers must be set by hand.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

namespace Tests
{
    /// <summary>Reading the paper (newspaper site): home, issue, page, article, overview, lists, archive.</summary>
    [Collection("site")]
    public class ReadingTests
    {
        readonly Site site;

        public ReadingTests(SiteFixture f) { site = f.Site; }

        [Fact]
        public void HomeShowsLatestIssueAndIsCachedPerSkin()
        {
            // A far-future date so that, as the asserts expect, this issue is the latest when the
            // blue home page is first built.
            Paper p = new Paper("2099-12-30", "H1");
            Browser b = new Browser(site);
            // Choosing a skin sets it for this Browser only, and the reply names the skin.
            Assert.Contains("blue", b.Get("/Skin/blue"));
            string page = b.Get("/");
            Assert.Contains("第01版：要闻H1", page);
            Assert.Contains("<a href=\"" + p.Path + "/" + p.News[0] + ".html\">头条H1</a>", page);
            Assert.Contains("<a href=\"" + p.PageUrl(p.Page2, "02") + "\">第02版：体育H1</a>", page);
            // The later issue arrives after the blue home page has already been built.
            Paper later = new Paper("2099-12-31", "H2");
            // The same Browser on blue still sees H1: the blue home page is kept, so the new issue
            // does not show there yet.
            Assert.Contains("头条H1", b.Get("/"));
            Browser other = new Browser(site);
            other.Get("/Skin/red");
            // A Browser on red has no kept copy, so its home page is built now and shows H2.
            Assert.Contains("头条H2", other.Get("/"));
            // A request with the blue skin cookie plus user_en is expected to get a page built
            // now, not the kept blue copy.
            HttpWebRequest reader = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + site.Port + "/");
            reader.Headers["Cookie"] = "skinname=blue; user_en=reader1";
            using (WebResponse resp = reader.GetResponse())
            using (StreamReader r = new StreamReader(resp.GetResponseStream()))
                Assert.Contains("头条H2", r.ReadToEnd());
        }

        [Fact]
        public void DateShowsIssueFirstPageAndUnknownDateIs404()
        {
            Paper p = new Paper("2031-01-05", "D");
            Browser b = new Browser(site);
            string page = b.Get(p.Path);
            // The issue number equals the day of the year: 5 January is issue 5.
            Assert.Contains("2031年1月5日 第5期", page);
            Assert.Contains("第01版：要闻D", page);
            Assert.Contains("二条D", page);
            // The first page's articles are listed, but the second page's article is not.
            Assert.DoesNotContain("球赛D", page);
            Assert.Contains("第02版：体育D", page);
            // No issue exists on 2031-01-06, so the reply is 404 with the not-found text.
            page = b.Get("/content/2031-01/06");
            Assert.Equal(404, b.Status);
            Assert.Contains("找不到所在刊期!或者刊期未设为前台显示。", page);
            // Once the issue is hidden (isshow 0), even its overview at /menu answers 404.
            Site.Sql("update e_eachqi set isshow=0 where id=" + p.Id);
            b.Get("/content/2031-01-05/menu");
            Assert.Equal(404, b.Status);
        }

        [Fact]
        public void PageShowsItsArticlesAndNeighbour()
        {
            Paper p = new Paper("2031-02-07", "P");
            Browser b = new Browser(site);
            // PageUrl takes the page row id and its two-digit page number.
            string page = b.Get(p.PageUrl(p.Page2, "02"));
            Assert.Contains("第02版：体育P", page);
            Assert.Contains("<a href=\"" + p.Path + "/" + p.News[2] + ".html\">球赛P</a>", page);
            Assert.DoesNotContain("头条P", page);
            // The second page links back to the first as the previous page.
            Assert.Contains("<a href=\"" + p.PageUrl(p.Page1, "01") + "\">上一版</a>", page);
            Assert.Contains("/Savedata/p2.jpg", page);
            // Once a page has a pdf address set, its view links to it.
            Site.Sql("update e_eachedition set pagepdf='https://cdn.example/p1.pdf' where id=" + p.Page1);
            Assert.Contains("<a href=\"https://cdn.example/p1.pdf\">PDF</a>", b.Get(p.PageUrl(p.Page1, "01")));
            // A page id 1000 above a real one, with the right number, is expected to give 404.
            b.Get(p.PageUrl(p.Page2 + 1000, "02"));
            Assert.Equal(404, b.Status);
        }

        [Fact]
        public void ArticleShowsTextSectionAndNextArticle()
        {
            Paper p = new Paper("2031-03-09", "A");
            Browser b = new Browser(site);
            string page = b.Get(p.Path + "/" + p.News[0] + ".html");
            Assert.Contains("<h1>头条A</h1>", page);
            // With the shared site's settings the whole body is shown, page-break marker included;
            // PagedArticleTests covers the split view.
            Assert.Contains("<div id=\"content\"><p>上半A</p><!-- pagebreak --><p>下半A</p>", page);
            Assert.Contains("记者A", page);
            // A section link has the form /content/{classen}/c{id}.do.
            Assert.Contains("<a href=\"/content/cA/c" + p.Class + ".do\">栏目A</a>", page);
            Assert.Contains("下一篇：<a href=\"" + p.Path + "/" + p.News[1] + ".html\">二条A</a>", page);
            // Article pages call the hit counter that ReaderToolsTests checks.
            Assert.Contains("jquery/Updatehits?infoid=", page);
            // The copy kept for sh=top (no hit counted) is not the one every reader is given.
            Assert.DoesNotContain("jquery/Updatehits", b.Get(p.Path + "/" + p.News[2] + ".html?sh=top"));
            // The same article without sh=top still carries the counter afterwards, so the sh=top
            // copy does not replace the normal one.
            Assert.Contains("jquery/Updatehits?infoid=", b.Get(p.Path + "/" + p.News[2] + ".html"));
            Browser other = new Browser(site);
            Assert.Contains("<h1>头条A</h1>", other.Get(p.Path + "/" + p.News[0] + ".html"));
            // The second Browser gets the same article under a session id of its own.
            Assert.NotEqual(b.Cookie("ASP.NET_SessionId"), other.Cookie("ASP.NET_SessionId"));
            // Hiding the article by its title makes its page answer 404 with the not-found text.
            Site.Sql("update mvc_info set isshow=0 where title=N'二条A'");
            Assert.Contains("没有找到新闻记录！", b.Get(p.Path + "/" + p.News[1] + ".html"));
            Assert.Equal(404, b.Status);
        }

        [Fact]
        public void OverviewListsEveryPageWithItsArticles()
        {
            Paper p = new Paper("2031-04-11", "M");
            string page = new Browser(site).Get(p.Path + "/menu");
            Assert.Contains("第01版：要闻M</a></h3>", page);
            Assert.Contains("第02版：体育M</a></h3>", page);
            // The expected order is the first page's second article, then the second page's
            // heading, then its article.
            Assert.True(page.IndexOf("二条M") < page.IndexOf("体育M") && page.IndexOf("体育M") < page.IndexOf("球赛M"));
        }

        [Fact]
        public void SectionListsItsAndItsSubsectionsArticles()
        {
            Paper p = new Paper("2031-05-13", "S");
            // A child section under the Paper's section, with depth 1 and parentpath '0,{parent
            // id}'.
            Site.Sql("insert into e_class (classname,classen,parentid,depth,parentpath) values (N'子栏目S','subs'," + p.Class + ",1,'0," + p.Class + "')");
            // Moves the third article into the child section.
            Site.Sql("update e_news set classid=" + Site.Scalar("select max(id) from e_class") + " where id=" + p.News[2]);
            Browser b = new Browser(site);
            string page = b.Get("/content/cS/c" + p.Class + ".do");
            Assert.Contains("<h2>栏目S</h2>", page);
            Assert.Contains("子栏目S", page);
            Assert.Contains("头条S", page);
            Assert.Contains("球赛S", page);
            // The parent counts 3 articles, the moved one included, because a section also lists
            // its subsections' articles.
            Assert.Contains("共3条", page);
            // The child section lists only its own article.
            page = b.Get("/content/subs/c" + Site.Scalar("select max(id) from e_class") + ".do");
            Assert.Contains("球赛S", page);
            Assert.DoesNotContain("头条S", page);
            Assert.Contains("栏目S", new Browser(site).Get("/content/topic"));
        }

        [Fact]
        public void TopNewsRanksTheDaysArticlesByReads()
        {
            Paper p = new Paper("2031-06-15", "T");
            Browser b = new Browser(site);
            string page = b.Get("/all-2031-06-15.html");
            // The asserts expect the day's articles ranked by reads, with the second article
            // first, then the headline, then the third.
            int first = page.IndexOf("二条T"), second = page.IndexOf("头条T"), third = page.IndexOf("球赛T");
            // first > 0 also proves the title was found, since IndexOf gives -1 otherwise; the
            // page is passed as the failure message.
            Assert.True(first > 0 && first < second && second < third, page);
            Assert.Contains("找不到所在刊期!", b.Get("/all-2031-06-16.html"));
            Assert.Equal(404, b.Status);
        }

        [Fact]
        public void ArchiveAndCalendarListTheYearsIssues()
        {
            Paper p = new Paper("2032-07-17", "R");
            Browser b = new Browser(site);
            string page = b.Get("/review?y=2032");
            // An archive entry links the issue path and shows its date, an issue number equal to
            // DayOfYear, and the issue title.
            Assert.Contains("<a href=\"" + p.Path + "\">2032年7月17日 第" + p.Date.DayOfYear + "期</a> 刊R", page);
            // y=2032 keeps out the 2031 issues made by the other tests in this class.
            Assert.DoesNotContain("2031年", page);
            // calendarqi shows the month of the date it is given; only days with an issue are
            // links, so 17 is one and 16 is not.
            page = b.Get("/userinc/calendarqi?idate=2032/7/1");
            Assert.Contains("2032年7月", page);
            Assert.Contains("<a href=\"" + p.Path + "\">17</a>", page);
            Assert.DoesNotContain(">16</a>", page);
            Assert.Contains("<a href=\"" + p.Path + "\">", b.Get("/review/paper"));
        }

        [Fact]
        public void BannedAddressIsRefusedWhateverTheQuery()
        {
            // A reader behind a proxy (its forwarded address) who asked for an archive is banned.
            Func<string, int> get = path =>
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + site.Port + path);
                // The forwarded header is what the site is expected to take as the client's
                // address.
                req.Headers["X-Forwarded-For"] = "192.0.2.41";
                // Error statuses such as 403 come back as WebException, so the code is read from
                // ex.Response.
                try { using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse()) return (int)resp.StatusCode; }
                catch (WebException ex) when (ex.Response != null) { return (int)((HttpWebResponse)ex.Response).StatusCode; }
            };
            get("/site.7z");
            // After asking for the archive file, that forwarded address gets 403 on the home page,
            // with or without a query.
            Assert.Equal(403, get("/"));
            Assert.Equal(403, get("/?from=favicon"));
        }

        [Fact]
        public void ErrorAndNotFoundPagesAndPrintImage()
        {
            Browser b = new Browser(site);
            Assert.Contains("找不到您要访问的页面", b.Get("/Notfound"));
            Assert.Contains("网站出现错误", b.Get("/Error"));
            // printimg wraps the src it is given in an img tag.
            Assert.Contains("<img src=\"/Savedata/p1.jpg\"", b.Get("/content/printimg?src=/Savedata/p1.jpg"));
        }
    }
}
