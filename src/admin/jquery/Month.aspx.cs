/*
 * Answers an admin AJAX request with the months stored in e_allmonth for the posted year, as a
 * JSON classtable array sorted by month. The rows are counted first so the loop can leave the
 * comma off the last item, and a missing or empty year counts as 0.
 */
using System;
using System.Data;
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
    public partial class Month : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            StringBuilder sb = new StringBuilder();

            sb.Append("{\"classtable\": [ ");

            int year = 0;

            if (Request.Form["year"] != null && Request.Form["year"].ToString() != "")
                year = int.Parse(Request.Form["year"].ToString());

            string sql1 = "select cmonth from e_allmonth where cyear=@cyear  order by cmonth ";

            string sql2 = "select count(cmonth) from e_allmonth where cyear=@cyear ";

            int countnum = 0;

            SqlParameter[] prams1 = new SqlParameter[]{
				new SqlParameter("@cyear",SqlDbType.Int,0)	
			};
            // Each query gets its own parameter array, because an ADO.NET SqlParameter can belong
            // to only one command's collection at a time.
            prams1[0].Value = year;

            SqlParameter[] prams2 = new SqlParameter[]{
				new SqlParameter("@cyear",SqlDbType.Int,0)	
			};
            prams2[0].Value = year;

            int total1 = DB.ExecuteScalar(sql2, prams1);

            SqlDataReader reader = DB.DataReader(sql1, prams2);

            while (reader.Read())
            {
                countnum++;
                // Example: with a count of 2 and months 3 and 5, the output is { "month": "3" },{
                // "month": "5"} with no trailing comma.
                if (countnum == total1)
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(reader[0].ToString());
                    sb.Append("\"}");
                }
                else
                {
                    sb.Append("{ \"month\": \"");
                    sb.Append(reader[0].ToString());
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
