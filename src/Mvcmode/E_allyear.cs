using System;

namespace Mvcmode
{
    /// <summary>A year that has issues (e_allyear).</summary>
    public class E_allyear
    {
        public int Cyear { get; set; }
    }
}
