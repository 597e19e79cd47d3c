/*
 * Plain data for one category row; nothing here keeps Parentid, Depth and Parentpath consistent
 * with one another.
 */
using System;

namespace Mvcmode
{
    /// <summary>An article category (e_class).</summary>
    public class E_class
    {
        public int Id { get; set; }
        public string Classname { get; set; }
        public string Classen { get; set; }
        public int Parentid { get; set; }
        public int Depth { get; set; }
        public string Parentpath { get; set; }
    }
}
