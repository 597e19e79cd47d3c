/*
 * Deletes one mvc_corppic picture and returns the remaining picture ids as HTML list items. The
 * picture's picurl is looked up by the id in form field p. The file is removed from disk if it
 * exists, and then the row is deleted. The comma-separated ids in form field ps are written back
 * as li items, each with a delfun delete link, leaving out the id just deleted. The admin login
 * check and Verifijquery with haodel are called before anything is touched.
 */
using System;
using System.Data;
using System.Text;
using FeiShareLibrary;
using System.Data.SqlClient;
using System.IO;

namespace Obvavo.admin.jquery
{
    public partial class CorpDelpic : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public StringBuilder htmlBuilder = new StringBuilder();
        public int i = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Mvcbll.Checklogin login = new Mvcbll.Checklogin();
            login.Admincheck();

            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
            Mvcbll.Mvc_adminjbbll.Verifijquery("haodel", null);
            string outstr = "";

            int ids = 0;
            string ps = "";
            if (Request.Form["p"] != null) ids = int.Parse(Request.Form["p"].ToString());
            if (Request.Form["ps"] != null) ps = Request.Form["ps"].ToString().Trim();

            string path = "";
            string sql = "select picurl from mvc_corppic where  id= @id ";
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int,0)
					
					};
            parameters[0].Value = ids;


            SqlDataReader dr = DB.DataReader(sql, parameters);
            if (dr.Read())
            {
                path = dr[0].ToString();

            }
            dr.Close();
            dr.Dispose();
            // picurl is site-relative, so Webdirectory is prefixed before MapPath turns it into a
            // disk path.
            path = Fun.Webdirectory + path;
            path = Server.MapPath(path);
            if (File.Exists(path))
            {
                File.Delete(path);
            }


            // The row is deleted whether or not a file was found, so a missing file does not stop
            // the record from being removed.
            sql = "delete from mvc_corppic where id= @id ";
            SqlParameter[] parameters2 = {
					new SqlParameter("@id", SqlDbType.Int,0)
					};
            parameters2[0].Value = ids;
            int del = DB.ExecuteNonQuery(sql, parameters2);



            // Worked example: p=5 with ps "3,5,8" gives list items for 3 and 8 only. Each id in ps
            // is parsed with int.Parse to compare with p.
            string[] idstr = ps.Split(',');
            foreach (string s in idstr)
            {


                if (ids != int.Parse(s))
                {
                    htmlBuilder.Append("<li>图片编号: <span style='color:red'>" + s + "</span> <a href='#' onclick='delfun(" + s + ");'>删除</a></li>");
                }
            }






            outstr = htmlBuilder.ToString();
            Response.Write(outstr);

            htmlBuilder = null;
            outstr = null;
            Response.End();
        }

    }
}
