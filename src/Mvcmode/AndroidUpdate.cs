using System;

namespace Mvcmode
{
    /// <summary>The current Android app release.</summary>
    public class AndroidUpdate
    {
        public string Version { get; set; }
        public string Downurl { get; set; }
        public string Des { get; set; }
    }
}
