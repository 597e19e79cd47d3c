using System;

namespace Mvcmode
{
    /// <summary>The mail server a manager sends through (e_smtp).</summary>
    public class E_smtp
    {
        public string Smtpemail { get; set; }
        public string Smtppass { get; set; }
        public string Smtpserver { get; set; }
        public int Smtpport { get; set; }
    }
}
