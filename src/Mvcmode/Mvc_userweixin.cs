using System;

namespace Mvcmode
{
    /// <summary>The WeChat profile a reader signed in with (mvc_userweixin).</summary>
    public class Mvc_userweixin
    {
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
    }
}
