using System;

namespace Mvcmode
{
    /// <summary>A month that has issues (e_allmonth).</summary>
    public class E_allmonth
    {
        public int Cyear { get; set; }
        public int Cmonth { get; set; }
    }
}
