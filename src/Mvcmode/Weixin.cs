using System;

namespace Mvcmode
{
    /// <summary>The WeChat JS-SDK sign package for a page address.</summary>
    public class Weixin
    {
        public string appId { get; set; }
        public string nonceStr { get; set; }
        public long timestamp { get; set; }
        public string url { get; set; }
        public string signature { get; set; }
        public string rawString { get; set; }
    }
}
