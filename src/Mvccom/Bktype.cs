using System;

namespace Mvccom
{
    /// <summary>The kind of publication: Id 0 files articles under categories; Pagename is what its pages are called.</summary>
    public class Bktype
    {
        public int Id { get; set; }
        public string Pagename { get; set; }
    }
}
