using System;

namespace Mvccom
{
    /// <summary>Facts about the publication that several pages share.</summary>
    public static class Share
    {
        /// <summary>A paper: articles filed under categories, on pages called 版面.</summary>
        public static Bktype BkType
        {
            get { return new Bktype { Id = 0, Pagename = "版面" }; }
        }
    }
}
