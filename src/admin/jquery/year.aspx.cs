/*
 * Returns every cyear in e_allyear, ascending, as JSON of the form
 * {"classtable":[{"year":"..."},...]}. No login-free path exists because the admin check comes
 * first. A count query runs before the read loop so the last item can be written without a
 * trailing comma.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using FeiShareLibrary.Control;
using Mvcbll;

using Mvcmode;
using System.Data.SqlClient;
using System.Text;


namespace Obvavo.admin.jquery
{
    public class Year : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验  
             
            Response.Cache.SetOmitVaryStar(true);
            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("{\"classtable\": [ ");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            
            //结果集

            string sqlstr = "select cyear from e_allyear  order by cyear " ;
            string countstr = "select count(cyear) from e_allyear  " ;
            int ccount = 0; 
            // Neither query takes parameters, so null is passed for both.
            int allcount = DB.ExecuteScalar(countstr, null); 
             
            SqlDataReader sdr = DB.DataReader(sqlstr, null);
            while (sdr.Read())
            {
                ccount++;
                // With years 2019, 2020 and 2021, the first two items end with "}," and only the
                // third closes with "}". An empty table gives an empty array.
                if (ccount == allcount)
                {
                    jsonBuilder.Append("{ \"year\": \"");
                    // Each year is written inside quotes, so clients receive strings rather than
                    // numbers.
                    jsonBuilder.Append(sdr[0].ToString());
                    jsonBuilder.Append("\"}");
                }
                else
                {
                    jsonBuilder.Append("{ \"year\": \"");
                    jsonBuilder.Append(sdr[0].ToString());
                    jsonBuilder.Append("\" },");
                }

            }
            sdr.Close();
            sdr.Dispose(); 
            jsonBuilder.Append(" ] }");
            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;
            Response.End();
        }
    }
}
