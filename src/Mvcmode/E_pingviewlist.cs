using System.Collections.Generic;

namespace Mvcmode
{
    /// <summary>A page of comments for a view.</summary>
    public class E_pingviewlist
    {
        public List<E_ping> E_pingItems { get; set; }
        public int E_pingTotal { get; set; }
    }
}
