using System;
using System.Web.UI;

namespace Obvavo.admin.controls
{
    /// <summary>A day box, 1 to 31.</summary>
    public class Dayselect : UserControl
    {
        string day;

        /// <summary>The day set, or after a postback the day chosen.</summary>
        public string Day
        {
            get { return day ?? Request.Form[UniqueID] ?? ""; }
            set { day = value; }
        }
    }
}
