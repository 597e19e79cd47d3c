using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The site with its SQL Server stand-in on a fresh database made from the schema.</summary>
    public class SiteFixture : IDisposable
    {
        public readonly Site Site = new Site("site", 18080, "DATA_DIR=" + System.IO.Path.Combine(Site.Root, "run-test", "site-data"));

        public void Dispose() { Site.Dispose(); }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
