/*
 * Plain data for one newsletter; Htmltype (an int) and Istxt (a bool) are kept as set with no
 * check here that they agree, and Emailnum starts at 0.
 */
using System;

namespace Obvavo.UI
{
    /// <summary>A newsletter written by a manager (e_body).</summary>
    public class E_body
    {
        public int Id { get; set; }
        public string Fromemail { get; set; }
        public string Fromchen { get; set; }
        public string Title { get; set; }
        public string Bodystr { get; set; }
        public string Addfile { get; set; }
        public string Bodycode { get; set; }
        public int Htmltype { get; set; }
        public bool Istxt { get; set; }
        public int Emailnum { get; set; }
    }
}
