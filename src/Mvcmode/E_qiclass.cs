/*
 * Carries one section's fields as plain settable properties, with no checks, defaults beyond the
 * language's own, or behaviour of its own.
 */
using System;

namespace Mvcmode
{
    /// <summary>A contents section of an issue (e_qiclass).</summary>
    public class E_qiclass
    {
        public int Id { get; set; }
        public int Qiid { get; set; }
        public string Classname { get; set; }
        public string Classen { get; set; }
        public int Parentid { get; set; }
        public string Referurl { get; set; }
    }
}
