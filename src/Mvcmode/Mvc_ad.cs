/*
 * Plain data for one advertisement; Adwidth and Adheight are ints that read 0 until set, and
 * Adlink and Adfile are stored as given strings.
 */
using System;

namespace Mvcmode
{
    /// <summary>An advertisement (mvc_ad) in its position (mvc_adtype.classen).</summary>
    public class Mvc_ad
    {
        public int Id { get; set; }
        public string Classen { get; set; }
        public string Adtitle { get; set; }
        public string Adlink { get; set; }
        public string Adfile { get; set; }
        public int Adwidth { get; set; }
        public int Adheight { get; set; }
        public string Addes { get; set; }
    }
}
