using System;

namespace Mvcmode
{
    /// <summary>A reader's comment or reply (e_ping).</summary>
    public class E_ping
    {
        public int Id { get; set; }
        public string Plsign { get; set; }
        public string Pldetail { get; set; }
        public bool Isshen { get; set; }
        public DateTime Addtime { get; set; }
    }
}
