/*
 * Plain data for one page section; unlike E_class it carries Parentid and Depth but no Parentpath.
 */
using System;

namespace Mvcmode
{
    /// <summary>A page section (e_pageclass).</summary>
    public class E_pageclass
    {
        public int Id { get; set; }
        public string Classname { get; set; }
        public string Classen { get; set; }
        public int Parentid { get; set; }
        public int Depth { get; set; }
    }
}
