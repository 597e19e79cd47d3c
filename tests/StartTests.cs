/*
 * Checks that a site started with NO_DATABASE=1 on port 18090 still answers requests. The home
 * page reports that nothing is installed and links to the installer, and a probe address gets a
 * 404. One Site is shared by the class's tests and disposed after them.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>The site without a reachable database: it starts through its own fallbacks.</summary>
    public class NoDatabaseSite : IDisposable
    {
        public readonly Site Site = new Site("nodb", 18090, "NO_DATABASE=1");

        public void Dispose() { Site.Dispose(); }
    }

    public class StartTests : IClassFixture<NoDatabaseSite>
    {
        readonly Site site;

        public StartTests(NoDatabaseSite f) { site = f.Site; }

        [Fact]
        public void HomeWithoutDatabaseSaysNotInstalled()
        {
            string page = site.FirstHome;
            Assert.Contains("网站程序未安装或者数据库未连接", page);
            Assert.Contains("/Install/Default.aspx", page);
        }

        [Fact]
        public void ProbeAddressIsRefusedBeforeTheDatabase()
        {
            int status;
            string page = site.Get("/index.php", out status);
            // The status must be 404 here, even though this fixture has no database to consult.
            Assert.Equal(404, status);
            Assert.Contains("404 error", page);
        }
    }
}
