using System;
using Xunit;

namespace Tests
{
    /// <summary>The site on its database (the SQL Server stand-in) before anything is published.</summary>
    [Collection("site")]
    public class DatabaseTests
    {
        readonly Site site;

        public DatabaseTests(SiteFixture f) { site = f.Site; }

        [Fact]
        public void HomeWithoutIssueSendsToManagement()
        {
            string page = site.FirstHome;
            Assert.Contains("数据库没有报刊记录", page);
            Assert.Contains("/admin/", page);
        }
    
        [Fact]
        public void HomeShowsTheFirstIssueOnceAdded()
        {
            Assert.Contains("数据库没有报刊记录", site.FirstHome);
            new Paper("2033-02-03", "首发");
            int status;
            Assert.DoesNotContain("数据库没有报刊记录", site.Get("/", out status));
            // Once more with no issue shown, under a cache key of its own (the reader's cookie).
            Browser b = new Browser(site);
            b.SetCookie("user_en", "first-issue");
            Site.Sql("create table shown (id int)");
            Site.Sql("insert into shown (id) select id from e_eachqi where isshow=1");
            Site.Sql("update e_eachqi set isshow=0 where id in (select id from shown)");
            try { Assert.Contains("数据库没有报刊记录", b.Get("/")); }
            finally { Site.Sql("update e_eachqi set isshow=1 where id in (select id from shown)"); Site.Sql("drop table shown"); }
            Assert.DoesNotContain("数据库没有报刊记录", b.Get("/"));
        }
    }
}
