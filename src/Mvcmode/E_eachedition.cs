/*
 * Plain data for one page row plus values filled in elsewhere; ApiPage sends a list of these as
 * editions.
 */
using System;
using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>A page of an issue (e_eachedition), with its computed name and links.</summary>
    public class E_eachedition
    {
        public int Id { get; set; }
        public int Qiid { get; set; }
        public int Pageid { get; set; }
        public int Numberid { get; set; }
        public string Pagetitle { get; set; }
        public string Pagename { get; set; }
        public string Pagepic { get; set; }
        public string Pagepdf { get; set; }
        public string Zoompic { get; set; }
        public int Ismany { get; set; }
        public string Pagemap { get; set; }
        public string Pagelink { get; set; }
        public string Prelink { get; set; }
        public string Nextlink { get; set; }
        public string Endlink { get; set; }
        /// <summary>
        /// Newslist starts null and stays so unless some caller assigns it, so code reading a
        /// page's articles must allow for null.
        /// </summary>
        public List<E_news> Newslist { get; set; }
    }
}
