using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The site with its SQL Server stand-in on a fresh database made from the schema.</summary>
    public class SiteFixture : IDisposable
    {
        public readonly Site Site = new Site("site", 18080, "DATA_DIR=" + System.IO.Path.Combine(Site.Root, "run-test", "site-data"));

        /// <summary>
        /// Once System.Web is touched in this process (HttpUtility, HttpRuntime), Mono answers
        /// appSettings from the web configuration, which lacks the in-process tests' connection
        /// string; it is switched here and given that string.
        /// </summary>
        public SiteFixture()
        {
            string cs = System.Configuration.ConfigurationManager.AppSettings["ConnectionString"];
            System.Web.HttpRuntime.Cache.Get("connection");
            System.Configuration.ConfigurationManager.AppSettings["ConnectionString"] = cs;
        }

        public void Dispose() { Site.Dispose(); }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
