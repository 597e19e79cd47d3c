/*
 * Returns the top-level classes (parentid 0) of the posted qi as JSON of the form
 * {"classtable":[{"id","classname"},...]}, ordered by sortid. A count query runs first so that the
 * read loop can tell which row is last and leave out its trailing comma. Both values are written
 * as JSON strings.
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
using System.Data;
using System.Text;


namespace Obvavo.admin.jquery
{
    public class Qiclass : System.Web.UI.Page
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
            //条件
            int qiid = 0;
            // A missing qi leaves 0, and a non-numeric value makes int.Parse throw.
            if (Request.Form["qi"] != null) qiid = int.Parse(Request.Form["qi"].ToString());
            //结果集

            string sqlstr = "select id,classname from e_qiclass where parentid=0 and qiid=@qiid order by sortid  ";
            string countstr = "select count(id) from e_qiclass where parentid=0 and qiid=@qiid   ";
            int ccount = 0;
            // Separate parameter arrays are built for the two commands, one for the count query
            // and one for the row query.
            SqlParameter[] prmcount = { new SqlParameter("@qiid", SqlDbType.Int, 0) };
            prmcount[0].Value = qiid;
            SqlParameter[] prm = { new SqlParameter("@qiid", SqlDbType.Int, 0) };
            prm[0].Value = qiid;
            // allcount is how many rows the reader is expected to return.
            int allcount = DB.ExecuteScalar(countstr, prmcount);
            SqlDataReader sdr = DB.DataReader(sqlstr, prm);
            while (sdr.Read())
            {
                ccount++;
                // The class name is escaped for the JSON string.
                if (ccount == allcount)
                {
                    jsonBuilder.Append("{ \"id\": \"");
                    jsonBuilder.Append(sdr[0].ToString());
                    jsonBuilder.Append("\", \"classname\": \"");
                    jsonBuilder.Append(HttpUtility.JavaScriptStringEncode(sdr[1].ToString()));
                    jsonBuilder.Append("\" }");
                }
                else
                {
                    jsonBuilder.Append("{ \"id\": \"");
                    jsonBuilder.Append(sdr[0].ToString());
                    jsonBuilder.Append("\", \"classname\": \"");
                    jsonBuilder.Append(HttpUtility.JavaScriptStringEncode(sdr[1].ToString()));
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
