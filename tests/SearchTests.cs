/*
 * Searches articles and pages by title over HTTP and checks the result counts and the pager links.
 * Issue and Article write rows straight into the database, so each test controls which titles
 * exist. Issue returns the new e_eachqi id through max(id). Article adds an mvc_info row and an
 * e_news row pointing at it. Each test uses title words of its own.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>Article search and page search, with their pagers.</summary>
    [Collection("site")]
    public class SearchTests
    {
        readonly Site site;

        public SearchTests(SiteFixture f) { site = f.Site; }

        static int Issue(string date)
        {
            // totalqi is fixed at 1 and isshow at 1; the max(id) read that follows relies on tests
            // not running in parallel.
            Site.Sql("insert into e_eachqi (totalqi,issuedate,isshow) values (1,'" + date + "',1)");
            return Site.Scalar("select max(id) from e_eachqi");
        }

        static void Article(int qiid, string date, string title)
        {
            Site.Sql("insert into mvc_info (title,isshow) values ('" + title + "',1)");
            // The e_news row takes the mvc_info id just made, through a max(id) subquery.
            Site.Sql("insert into e_news (infoid,qiid,issuedate) values ((select max(id) from mvc_info)," + qiid + ",'" + date + "')");
        }

        [Fact]
        public void ArticleSearchFindsOnlyTheMatchAndPages()
        {
            int qi = Issue("2032-05-06");
            Article(qi, "2032-05-06", "独有词甲的文章");
            Article(qi, "2032-05-06", "另一篇文章");
            // With 21 matches the first results page holds 第20篇 but not 第0篇, so the results run
            // from the last inserted and spill onto a second page.
            for (int i = 0; i < 21; i++) Article(qi, "2032-05-06", "分页词第" + i + "篇");
            int status;
            string page = site.Get("/search?q=" + Uri.EscapeDataString("独有词甲"), out status);
            Assert.Contains("独有词甲的文章", page);
            Assert.DoesNotContain("另一篇文章", page);
            Assert.Contains("共找到 1 篇", page);
            page = site.Get("/search?q=" + Uri.EscapeDataString("分页词"), out status);
            Assert.Contains("共找到 21 篇", page);
            Assert.Contains("分页词第20篇", page);
            Assert.DoesNotContain("分页词第0篇", page);
            // The link to pg=2 is taken from the page, with its &amp; entities turned back into &.
            string next = System.Text.RegularExpressions.Regex.Match(page, "href=\"(/search\\?[^\"]*pg=2)\"").Groups[1].Value.Replace("&amp;", "&");
            Assert.Contains("分页词第0篇", site.Get(next, out status));
        }

        [Fact]
        public void SearchByYearOrMonthListsWhatItCounts()
        {
            int qi = Issue("2034-01-01");
            Article(qi, "2034-01-01", "年月词的文章");
            int status;
            // A year filter and a year-and-month filter must each count and list the one article.
            foreach (string when in new[] { "&y=2034", "&y=2034&m=1" })
            {
                string page = site.Get("/search?q=" + Uri.EscapeDataString("年月词") + when, out status);
                Assert.Contains("共找到 1 篇", page);
                Assert.Contains("年月词的文章", page);
            }
        }

        [Fact]
        public void EmptySearchGoesToTheSearchForm()
        {
            Browser b = new Browser(site);
            b.Get("/search");
            // A search with no q ends at /Search/Advanced; b.Url is the address the Browser ended
            // on.
            Assert.EndsWith("/Search/Advanced", b.Url);
        }

        [Fact]
        public void PageSearchFindsAPageAndPagesWithinItself()
        {
            int qi = Issue("2032-06-07");
            for (int i = 1; i <= 21; i++)
                Site.Sql("insert into e_eachedition (qiid,numberid,pagetitle) values (" + qi + "," + i + ",'版检词" + i + "')");
            int status;
            string page = site.Get("/pagesearch?q=" + Uri.EscapeDataString("版检词"), out status);
            Assert.Contains("共找到 21 个版面", page);
            // The result links to the edition view under the issue's date.
            Assert.Contains("/content/2032-06/07/edition", page);
            Assert.Contains("href=\"/pagesearch?", page);
        }
    }
}
