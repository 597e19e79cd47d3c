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
        }
    }
}
