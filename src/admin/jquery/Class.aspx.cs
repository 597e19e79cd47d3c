/*
 * Returns the child categories of one parent as JSON, choosing the source from the site setting
 * Isintime. When Isintime is 1, mvc_class is read through DBIP; otherwise e_class is read through
 * DB. Both branches write the same shape: an id and classname object per row, in sortid order,
 * inside classtable. A comma is placed before every row except the first, so no count query is
 * needed, and an empty result gives an empty array. The admin check runs first and the request
 * ends after writing.
 */
using System;
using System.Data;
using System.Text;
using FeiShareLibrary;

namespace Obvavo.admin.jquery
{
    public partial class Class : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);
           

            

            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            int pid = 0;
            // Parent 0 is used when p is absent.
            if (Request.Form["p"] != null) pid = Fun.Toint(Request.Form["p"].ToString());
           

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);

            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("{\"classtable\": [ ");



            // Only the value 1 selects mvc_class; any other value falls through to e_class.
            if (Mvcbll.E_settingbll.Sitesetting.Isintime == 1)
            {

                string sql = "select id,classname from mvc_class where parentid=@pid order by sortid  ";
                int i = 0;
                System.Data.SqlClient.SqlParameter[] parameters = {
					                                                      new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int, 0)
			                                                      };

                parameters[0].Value = pid;

                System.Data.SqlClient.SqlDataReader dr = DBIP.DataReader(sql, parameters);

                while (dr.Read())
                {

                    i++;
                    // The first row is written bare and each later row with a leading comma. For
                    // three rows the output reads {..},{..},{..}, and no row needs to know whether
                    // it is last.
                    if (i == 1)
                    {
                        jsonBuilder.Append("{ \"id\": \"");
                        jsonBuilder.Append(dr[0].ToString());
                        jsonBuilder.Append("\", \"classname\": \"");
                        jsonBuilder.Append(dr[1].ToString());
                        jsonBuilder.Append("\" }");
                    }
                    else
                    {
                        jsonBuilder.Append(",{ \"id\": \"");
                        jsonBuilder.Append(dr[0].ToString());
                        jsonBuilder.Append("\", \"classname\": \"");
                        jsonBuilder.Append(dr[1].ToString());
                        jsonBuilder.Append("\" }");
                    }

                }
                dr.Close();
                dr.Dispose();


            }else
            {
                string sql = "select id,classname from e_class where parentid=@pid order by sortid  ";
                int i = 0;
                System.Data.SqlClient.SqlParameter[] parameters = {
					                                                      new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int, 0)
			                                                      };

                parameters[0].Value = pid;

                // This branch reads through DB rather than DBIP. The SQL and the JSON shape
                // otherwise match the first branch.
                System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sql, parameters);

                while (dr.Read())
                {

                    i++;
                    if (i == 1)
                    {
                        jsonBuilder.Append("{ \"id\": \"");
                        jsonBuilder.Append(dr[0].ToString());
                        jsonBuilder.Append("\", \"classname\": \"");
                        jsonBuilder.Append(dr[1].ToString());
                        jsonBuilder.Append("\" }");
                    }
                    else
                    {
                        jsonBuilder.Append(",{ \"id\": \"");
                        jsonBuilder.Append(dr[0].ToString());
                        jsonBuilder.Append("\", \"classname\": \"");
                        jsonBuilder.Append(dr[1].ToString());
                        jsonBuilder.Append("\" }");
                    }

                }
                dr.Close();
                dr.Dispose();
            }
            // Closes the array whether zero, one or many rows were written.
            jsonBuilder.Append(" ] }");


            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;



            Response.End();
        }

    }
}
