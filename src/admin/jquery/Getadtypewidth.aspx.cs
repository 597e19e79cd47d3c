/*
 * Returns the width and height of an ad type as plain text "width,height" for an admin page that
 * posts the type id in form field type. Both values come from the adwidth and adheight columns of
 * the mvc_adtype row with that id.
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
using Mvcbll;
using FeiShareLibrary;
using System.Data.SqlClient;
using System.Text;
namespace Obvavo.admin.jquery
{
    public class Getadtypewidth : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
             
                Checklogin lg = new Checklogin();
                lg.Admincheck();
                 
                int dtypeid = 0;
                if (Request.Form["type"] != null)
                    dtypeid = Fun.Toint(Request.Form["type"].ToString());
                Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);
                 
                int widthpx=0;
                int heightpx = 0;
                // No query runs for a missing or non-positive id, and the reply is then "0,0"; the
                // same reply comes back when no row matches.
                if (dtypeid > 0)
                {
                    string sql = "select id,adwidth,adheight from mvc_adtype where id= @id ";
                    SqlParameter[] my = {
            new SqlParameter("@id", SqlDbType.Int)
,                        };
                    my[0].Value = dtypeid;

                    SqlDataReader dr = DB.DataReader(sql, my);
                    if (dr.Read())
                    {
                        widthpx = Fun.Toint(dr["adwidth"].ToString());
                        heightpx = Fun.Toint(dr["adheight"].ToString());
                        
                    }
                    dr.Close();
                    dr.Dispose();
                  
                }
                // Example: a row with adwidth 300 and adheight 250 gives the reply "300,250".
                Response.Write(widthpx.ToString() +","+heightpx.ToString());


                 
                Response.End();
        }
    }
}
