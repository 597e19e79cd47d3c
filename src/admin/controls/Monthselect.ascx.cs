using System;
using System.Web.UI;

namespace Obvavo.admin.controls
{
    /// <summary>A month box, 1 to 12.</summary>
    public class Monthselect : UserControl
    {
        string month;

        /// <summary>The month set, or after a postback the month chosen.</summary>
        public string Month
        {
            get { return month ?? Request.Form[UniqueID] ?? ""; }
            set { month = value; }
        }
    }
}
