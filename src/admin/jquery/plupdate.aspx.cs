/*
 * Sets the isshen value of one e_ping row from the posted id and isshen, after the login and
 * permission checks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using FeiShareLibrary.Control;
using Mvcbll;
using Mvcmode;
using System.Data.SqlClient;
using System.Data;

namespace Obvavo.admin.jquery
{
    public class Plupdate : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Checklogin ck = new Checklogin();
            ck.Admincheck();//用户权限检验  
             Mvc_adminjbbll.Verifijquery("haoedit", null);
            int id = 0;
            // A missing id leaves 0, and a non-numeric one makes int.Parse throw.
            if (Request.Form["id"] != null) id = int.Parse(Request.Form["id"].ToString());
            int isok = 0;
            if (Request.Form["isshen"] != null) isok = Fun.Toint(Request.Form["isshen"].ToString().Trim());


            Response.ContentEncoding = System.Text.Encoding.GetEncoding(Fun.Webcode);
             
            //修改数据
            string sqlstr = "update e_ping set isshen=@isshen where id= @id ";
            SqlParameter[] prm = {
                new SqlParameter("@isshen", SqlDbType.Int ,1),
                new SqlParameter("@id", SqlDbType.Int ,0)
            };
            prm[0].Value = isok; 
            prm[1].Value = id; 
            // The reply is "ok" whatever the affected-row count, including 0 when no row has that
            // id.
            int count = DB.ExecuteNonQuery(sqlstr, prm);
            Response.Write("ok");

            Response.End();
        }
    }
}
