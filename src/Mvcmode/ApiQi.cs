using System;
using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>The list of issues, as the app API sends it.</summary>
    public class ApiQi
    {
        public List<E_eachqi> allqis { get; set; }
    }
}
