using System;

namespace Mvcmode
{
    /// <summary>How far an upload has come, as the upload page reports it (kept in the cache under the session).</summary>
    public class Upfileinfo
    {
        public string Filesize { get; set; }
        public string Havesize { get; set; }
        public string Percentwidth { get; set; }
        public string Perspeed { get; set; }
        public string AllTime { get; set; }
        public string Nowtimestr { get; set; }
        public string Totals { get; set; }
    }
}
