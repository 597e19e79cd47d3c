/*
 * Returns issues from e_eachqi as JSON items, each with the issue id and a label built from
 * totalqi and the issue date, filtered by the posted year and month. The form fields choose the
 * filter and the sort order. isnews limits the list to issues with at least one edition. With no
 * year, a large result becomes an empty list or only the current issue.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.jquery
{
    public partial class Monthqi : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the E_type site setting, read again on each load.
        /// </summary>
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            typeid = Mvcbll.E_settingbll.Sitesetting.E_type;
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            StringBuilder sb = new StringBuilder();

            sb.Append("{\"classtable\": [ ");

            int year = 0;

            if (Request.Form["year"] != null && Request.Form["year"].ToString() != "")
                year = int.Parse(Request.Form["year"].ToString());

            int month = 0;
            if (Request.Form["month"] != null && Request.Form["month"].ToString() != "")
                month = int.Parse(Request.Form["month"].ToString());

            int nowqi = 0;
            if (Request.Form["nowqi"] != null && Request.Form["nowqi"].ToString() != "")
                nowqi = int.Parse(Request.Form["nowqi"].ToString());

            int isadd = 0;
            if (Request.Form["isadd"] != null && Request.Form["isadd"].ToString() != "")
                isadd = int.Parse(Request.Form["isadd"].ToString());

            int isnews = 0;
            if (Request.Form["isnews"] != null && Request.Form["isnews"].ToString() != "")
                isnews = int.Parse(Request.Form["isnews"].ToString());

            string sqlwherew = "";
            string desc1 = "  desc";
            // The order is descending with only a year or with no year, ascending once a month is
            // also given, and descending again whenever isadd is 1.
            if (year > 0)
            {
                desc1 = " desc";
                sqlwherew = " and nowyear=" + year.ToString() + " ";
                if (month > 0)
                {
                    desc1 = "";
                    sqlwherew += " and nowmonth=" + month.ToString() + " ";
                }
            }
            if (isadd == 1)
                desc1 = " desc";

            string sql1 = "";
            string sql2 = "";
            string orderbyc = "totalqi";
            // The Isdatesort setting switches the sort column from the issue number to the issue
            // date.
            if (Mvcbll.E_settingbll.Sitesetting.Isdatesort == 1)
                orderbyc = "issuedate";
            // CONVERT style 111 formats issuedate as yyyy/mm/dd inside the label.
            sql1 = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from e_eachqi where 1=1 " + sqlwherew + "  order by " + orderbyc + desc1;
            sql2 = "select count(id) from e_eachqi where 1=1" + sqlwherew + "   ";

            if (isnews == 1)
            {
                if (year > 0)
                {
                    sqlwherew = " and a.nowyear=" + year.ToString() + " ";
                    if (month > 0)
                        sqlwherew += " and a.nowmonth=" + month.ToString() + " ";
                }

                // The inner join repeats an issue once per edition, hence DISTINCT. totalqi and
                // issuedate are also selected because SQL Server requires the ORDER BY columns of
                // a DISTINCT query to be in its select list.
                sql1 = "select distinct a.id,(N'第'+cast(a.totalqi as varchar) +N'期(' + CONVERT(varchar, a.issuedate, 111)+N')') as qi,a.totalqi,a.issuedate from e_eachqi as a inner join e_eachedition as b on a.id=b.qiid  where 1=1 " + sqlwherew + "  order by a." + orderbyc + desc1;
                sql2 = "select count(distinct a.id) from e_eachqi as a inner join e_eachedition as b on a.id=b.qiid where  1=1 " + sqlwherew;
            }

            int total1 = DB.ExecuteScalar(sql2, null);

            // With no year, more than 120 issues are not listed. The queries are replaced by ones
            // that match nothing, or by the single issue nowqi when isadd is 1, and the count is
            // taken again.
            if (year == 0 && total1 > 120)
            {
                sql1 = "select top 1 id from e_eachqi where 1=0  ";
                sql2 = "select count(id) from e_eachqi where 1=0 ";
                if (isadd == 1)
                {
                    sql1 = "select id,(N'第'+cast(totalqi as varchar) +N'期(' + CONVERT(varchar, issuedate, 111)+N')') as qi from e_eachqi where id= " + nowqi.ToString() + "";
                    sql2 = "select count(id) from e_eachqi where id=" + nowqi.ToString() + "";
                }
                total1 = DB.ExecuteScalar(sql2, null);
            }

            int countnum = 0;

            SqlDataReader reader = DB.DataReader(sql1, null);

            string qiid1 = "";
            string qiname1 = "";

            while (reader.Read())
            {
                countnum++;
                qiid1 = reader[0].ToString();
                qiname1 = reader[1].ToString();
                // The count decides which row is last, so only that item is written without a
                // trailing comma.
                if (countnum == total1)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(qiid1);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(qiname1);
                    sb.Append("\" }");
                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(qiid1);
                    sb.Append("\", \"classname\": \"");
                    sb.Append(qiname1);
                    sb.Append("\" },");
                }
            }
            reader.Close();
            reader.Dispose();


            sb.Append(" ] }");
            Response.Write(sb.ToString());
            sb = null;
            Response.End();


        }
    }
}
