using System;

namespace Mvcmode
{
    /// <summary>Where articles are pushed to another site's CMS (e_cmsset).</summary>
    public class E_cmsset
    {
        public int Id { get; set; }
        public int Cmstype { get; set; }
        /// <summary>The address the CMS lists its categories at.</summary>
        public string Cataurl { get; set; }
        public string Cataurl2 { get; set; }
        /// <summary>The address articles are posted to.</summary>
        public string Posturl { get; set; }
    }
}
