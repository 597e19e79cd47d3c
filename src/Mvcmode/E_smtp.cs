namespace Mvcmode
{
    /// <summary>The mail server the site sends through (e_smtp).</summary>
    public class E_smtp
    {
        public int Id { get; set; }
        public string Smtpchen { get; set; }
        public string Smtpemail { get; set; }
        public string Smtpserver { get; set; }
        public string Smtppass { get; set; }
        public int Smtpport { get; set; }
    }
}
