/*
 * Returns the rows of e_pageclass whose parentid equals the posted p, as a JSON classtable array
 * of id, classname and sortid ordered by sortid. A missing p lists the rows whose parentid is 0.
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
    public partial class Pageclass : System.Web.UI.Page
    {
        public int typeid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin chelog = new Mvcbll.Checklogin();
            chelog.Admincheck();
            Response.Cache.SetOmitVaryStar(true);
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            int maxdepth1 = 0;
            if (Request.Form["maxdepth"] != null)
                maxdepth1 = int.Parse(Request.Form["maxdepth"].ToString());

            // With maxdepth 1 the largest depth is checked first. When it is 0, the reply is just
            // the text 0 and Response.End stops before any JSON is built. Any other depth falls
            // through to the normal listing.
            if (maxdepth1 == 1)
            {
                string sql1 = "select max(depth) from e_pageclass  ";
                int maxdepth=DB.ExecuteScalar(sql1, null);
                if(maxdepth==0)
                {
                    Response.Write(maxdepth);
                    Response.End();
                }
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("{\"classtable\": [ ");

            int pid = 0;

            if (Request.Form["p"] != null)
                pid = int.Parse(Request.Form["p"].ToString());

            string sql11 = "select id,classname,sortid from e_pageclass where parentid=@pid  order by sortid  ";

            string sql22 = "select count(id) from e_pageclass where parentid=@pid  ";

            // The count and the list each get their own parameter array, because a SqlParameter
            // can sit in only one command's collection at a time.
            SqlParameter[] prams1 = new SqlParameter[]{
				new SqlParameter("@pid",SqlDbType.Int,0)	
			};
            prams1[0].Value = pid;

            SqlParameter[] prams2 = new SqlParameter[]{
				new SqlParameter("@pid",SqlDbType.Int,0)	
			};
            prams2[0].Value = pid;

            int countnum = 0;
            int total1 = DB.ExecuteScalar(sql22, prams1);

            SqlDataReader reader = DB.DataReader(sql11, prams2);

            while (reader.Read())
            {
                countnum++;
                // Comparing with the count leaves the comma off the last item so the array stays
                // valid JSON.
                if (countnum == total1)
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(reader[0].ToString());
                    sb.Append("\", \"classname\": \"");
                    sb.Append(reader[1].ToString());
                    sb.Append("\", \"sortid\": \"");
                    sb.Append(reader[2].ToString());
                    sb.Append("\" }");
                }
                else
                {
                    sb.Append("{ \"id\": \"");
                    sb.Append(reader[0].ToString());
                    sb.Append("\", \"classname\": \"");
                    sb.Append(reader[1].ToString());
                    sb.Append("\", \"sortid\": \"");
                    sb.Append(reader[2].ToString());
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
