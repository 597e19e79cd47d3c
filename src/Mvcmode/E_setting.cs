/*
 * Plain data for the settings row; every switch from Iscopy to Ispassdate is a bare int, so
 * nothing here limits it to two values or says which one means on, and each reads 0 until set.
 */
using System;

namespace Mvcmode
{
    /// <summary>The site settings row (e_setting) with the switches parsed from mulattr.</summary>
    public class E_setting
    {
        public int Id { get; set; }
        public string Sitename { get; set; }
        public string Sitedom { get; set; }
        /// <summary>
        /// E_type, Mwidth and Logotype are ints whose meanings are decided by the code that reads
        /// them.
        /// </summary>
        public int E_type { get; set; }
        public int Mwidth { get; set; }
        public string E_style { get; set; }
        public string M_style { get; set; }
        public string Logo { get; set; }
        public int Logotype { get; set; }
        public int Issort { get; set; }
        public string Icp { get; set; }
        public string Declaration { get; set; }
        public int Iscopy { get; set; }
        public int Isping { get; set; }
        public int Isshen { get; set; }
        public int Ismobile { get; set; }
        public int Isfee { get; set; }
        /// <summary>
        /// Pwidth and Pheight are plain ints with no range kept here; both read 0 until set.
        /// </summary>
        public int Pwidth { get; set; }
        public int Pheight { get; set; }
        public string Defaultpage { get; set; }
        public string Editor { get; set; }
        public int Qualitynum { get; set; }
        public int Ispage { get; set; }
        public int Ismaster { get; set; }
        public int Isintime { get; set; }
        public int Iscms { get; set; }
        public int Isuserlogin { get; set; }
        public int Isuserstyle { get; set; }
        public int IsCC { get; set; }
        public int IsNoAgent { get; set; }
        public int IsAllowIP { get; set; }
        public int Isdatesort { get; set; }
        public int IsInserrpic { get; set; }
        public int Iskey { get; set; }
        public int Isgray { get; set; }
        public int Ispassdate { get; set; }
    }
}
