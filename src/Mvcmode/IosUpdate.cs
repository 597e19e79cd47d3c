using System;

namespace Mvcmode
{
    /// <summary>The current iOS app release.</summary>
    public class IosUpdate
    {
        public string Version { get; set; }
        public string Downurl { get; set; }
        public string Des { get; set; }
    }
}
