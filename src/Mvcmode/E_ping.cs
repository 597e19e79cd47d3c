/*
 * Plain data for one comment; E_pingviewlist carries a page of these with a total, and Replies
 * lets each comment hold its own replies as further E_ping objects.
 */
using System;
using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>A comment or a reply (e_ping).</summary>
    public class E_ping
    {
        public int Id { get; set; }
        public int Qiid { get; set; }
        public int Editionid { get; set; }
        public int Newsid { get; set; }
        public string Plsign { get; set; }
        public string Pldetail { get; set; }
        public int Plgood { get; set; }
        public int Isshen { get; set; }
        public int Parentid { get; set; }
        public int Scoreall { get; set; }
        public DateTime Addtime { get; set; }
        public string Pagename { get; set; }
        public string Newstitle { get; set; }
        public string Issuedate { get; set; }
        /// <summary>
        /// Null until filled, so code walking the reply tree must check it.
        /// </summary>
        public List<E_ping> Replies { get; set; }
    }
}
