using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A copy of the site whose settings are read only at start (routes): started once to make
    /// its database, given the settings and an issue, and started again.
    /// </summary>
    public class SettingSite : IDisposable
    {
        public Site Site;
        public readonly Paper Paper;

        protected SettingSite(string name, int port, string settings)
        {
            string data = Path.Combine(Site.Root, "run-test", name + "-db");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Site = new Site(name, port, "DATA_DIR=" + data);
            try
            {
                Site.Sql("update e_setting set " + settings);
                Paper = new Paper("2033-08-19", "G");
            }
            finally
            {
                Site.Dispose();
            }
            Site = new Site(name, port, "DATA_DIR=" + data);
        }

        public void Dispose() { Site.Dispose(); }
    }

    public class PagedSite : SettingSite
    {
        public PagedSite() : base("paged", 18086, "mulattr=replace(mulattr,'ispage:0','ispage:1')") { }
    }

    /// <summary>A newspaper site that shows articles page by page (e_setting ispage 1).</summary>
    public class PagedArticleTests : IClassFixture<PagedSite>
    {
        readonly Site site;
        readonly Paper p;

        public PagedArticleTests(PagedSite f) { site = f.Site; p = f.Paper; }

        [Fact]
        public void ArticleWithPageBreakShowsSecondPartOnItsSecondPage()
        {
            Browser b = new Browser(site);
            string page = b.Get(p.Path + "/" + p.News[0] + ".html");
            Assert.Contains("<div id=\"content\"><p>上半G</p></div>", page);
            Assert.Contains("<a href=\"" + p.Path + "/" + p.News[0] + "_2.html\">2</a>", page);
            page = b.Get(p.Path + "/" + p.News[0] + "_2.html");
            Assert.Contains("<h1>头条G</h1>", page);
            Assert.Contains("<div id=\"content\"><p>下半G</p>", page);
            Assert.DoesNotContain("id=\"pages\"", b.Get(p.Path + "/" + p.News[1] + ".html"));
        }
    }
}
