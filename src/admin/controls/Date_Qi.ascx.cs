using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using FeiShareLibrary;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// Picks an issue: year and month (posted as qi_year, qi_month) and an issue of them
    /// (qi_sel, an e_eachqi id).
    /// </summary>
    public class Date_Qi : System.Web.UI.UserControl
    {
        public int Year { get; set; }

        public int Month { get; set; }

        public int Qi { get; set; }

        /// <summary>The issues of the chosen year and month (all when none is chosen), newest first.</summary>
        protected string Issues()
        {
            string where = "1=1";
            if (Year > 0) where += " and year(issuedate)=@y";
            if (Year > 0 && Month > 0) where += " and month(issuedate)=@m";
            SqlParameter[] p = { new SqlParameter("@y", SqlDbType.Int), new SqlParameter("@m", SqlDbType.Int) };
            p[0].Value = Year;
            p[1].Value = Month;
            StringBuilder s = new StringBuilder("<option value=\"\">请选择期次</option>");
            using (DataTable tb = DB.ExecuteReader("select top 200 id,issuedate,totalqi from e_eachqi where " + where + " order by issuedate desc", p))
                foreach (DataRow r in tb.Rows)
                    s.Append("<option value=\"" + r["id"] + "\"" + (r["id"].ToString() == Qi.ToString() ? " selected=\"selected\"" : "") + ">"
                        + Convert.ToDateTime(r["issuedate"]).ToString("yyyy-MM-dd") + " 总第" + r["totalqi"] + "期</option>");
            return s.ToString();
        }
    }
}
