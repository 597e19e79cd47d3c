/*
 * Returns the children of one parent from mvc_city as JSON. The parent id comes from form field p,
 * the rows are read in sortid order, and each becomes an id and classname object in the classtable
 * array. A count query runs before the reader so the loop can leave the trailing comma off the
 * last row only. The admin login check comes first, and the request ends straight after the JSON
 * is written.
 */
using System;
using System.Data;
using System.Text;
using FeiShareLibrary;
namespace Obvavo.admin.jquery
{
    public partial class Cityidclass : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Cache.SetOmitVaryStar(true);
            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            StringBuilder jsonBuilder = new StringBuilder();


            jsonBuilder.Append("{\"classtable\": [ ");

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);


            int pid = 0;
            // Parent 0 is used when p is absent. int.Parse throws if p is not a whole number.
            if (Request.Form["p"] != null) pid = int.Parse(Request.Form["p"].ToString());

            string sql = "select areaid,cnname from mvc_city where parentid=@pid order by sortid  ";
            string sqlcount = "select count(areaid) from mvc_city where parentid=@pid   ";
            int i = 0;
            System.Data.SqlClient.SqlParameter[] parameters = {
					new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int, 0)
			 };

            parameters[0].Value = pid;
            // A second array is built for the reader because a SqlParameter held in one command's
            // parameter collection cannot join another while it stays attached.
            System.Data.SqlClient.SqlParameter[] parameters2 = {
					new System.Data.SqlClient.SqlParameter("@pid", SqlDbType.Int, 0)
			 };

            parameters2[0].Value = pid;
            int count = DB.ExecuteScalar(sqlcount, parameters);
            System.Data.SqlClient.SqlDataReader dr = DB.DataReader(sql, parameters2);

            while (dr.Read())
            {

                i++;
                // Worked example: with count 2, row 1 is written as {...}, and row 2 as {...}.
                // With no rows the array is left empty: {"classtable": [  ] }.
                if (i == count)
                {
                    jsonBuilder.Append("{ \"id\": \"");
                    jsonBuilder.Append(dr[0].ToString());
                    jsonBuilder.Append("\", \"classname\": \"");
                    jsonBuilder.Append(dr[1].ToString());
                    jsonBuilder.Append("\" }");
                }
                else
                {
                    jsonBuilder.Append("{ \"id\": \"");
                    jsonBuilder.Append(dr[0].ToString());
                    jsonBuilder.Append("\", \"classname\": \"");
                    jsonBuilder.Append(dr[1].ToString());
                    jsonBuilder.Append("\" },");
                }
            }
            dr.Close();
            dr.Dispose();

            jsonBuilder.Append(" ] }");


            Response.Write(jsonBuilder.ToString());
            jsonBuilder = null;



            Response.End();
        }

    }
}
