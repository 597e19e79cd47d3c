namespace Mvcmode
{
    /// <summary>The single sign-on settings (e_signon).</summary>
    public class E_signon
    {
        public int Id { get; set; }
        public string Signkey { get; set; }
        public string Userurl { get; set; }
    }
}
