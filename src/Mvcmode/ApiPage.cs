using System;
using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>An issue with its pages, as the app API sends it.</summary>
    public class ApiPage
    {
        public E_eachqi Eachqi { get; set; }
        public List<E_eachedition> editions { get; set; }
    }
}
