/*
 * Looks up one picture in mvc_infopic by the id posted as form field p and writes its picurl,
 * prefixed with Fun.Webdirectory, as plain text.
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
using FeiShareLibrary;
using System.Data.SqlClient;
using Mvcbll;
namespace Obvavo.admin.jquery
{
    public class Getimgstr : System.Web.UI.Page
    {public int i=0;
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin lg = new Checklogin();
            lg.Admincheck();
            string webpath = "";
            int imgid = 0;
            // Without p the id stays 0 and the query still runs; a non-numeric p makes int.Parse
            // throw.
            if (Request.Form["p"] != null)
                imgid = int.Parse(Request.Form["p"].ToString());
            Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
            string picurl = "";
            string sql = "select picurl from mvc_infopic where id= @id ";
            SqlParameter[] my = {
            new SqlParameter("@id", SqlDbType.Int)
,                        };
            my[0].Value = imgid;

            SqlDataReader dr = DB.DataReader(sql, my);
            if (dr.Read())
            {
                picurl = dr[0].ToString();
            }
            dr.Close();
            dr.Dispose();
            // The prefix is added even when no row matched, so the reply is then Fun.Webdirectory
            // alone.
            picurl = Fun.Webdirectory + picurl;
                webpath = picurl;
             
            Response.Write(webpath );
            webpath = null;
                Response.End();

        }
    }
}
