using System;
using System.Data;
using System.Text;
using System.Web.UI;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>A year box offering the years of e_year (Yearmanage) and the year set.</summary>
    public class Yearselect : UserControl
    {
        string year;

        /// <summary>The year set, or after a postback the year chosen.</summary>
        public string Year
        {
            get { return year ?? Request.Form[UniqueID] ?? ""; }
            set { year = value; }
        }

        protected string Options()
        {
            StringBuilder s = new StringBuilder();
            bool found = false;
            using (DataTable tb = DB.ExecuteReader("select years from e_year order by years desc", null))
                foreach (DataRow r in tb.Rows)
                {
                    string y = r[0].ToString();
                    found |= y == Year;
                    s.Append("<option value=\"" + y + "\"" + (y == Year ? " selected=\"selected\"" : "") + ">" + y + "</option>");
                }
            if (!found && Year != "") s.Insert(0, "<option value=\"" + Fun.Toint(Year) + "\" selected=\"selected\">" + Fun.Toint(Year) + "</option>");
            return s.ToString();
        }
    }
}
