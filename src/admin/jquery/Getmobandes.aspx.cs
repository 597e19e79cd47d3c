/*
 * Returns as plain text the classdes description of the e_moban template whose classen equals the
 * posted form field p, after that value has passed through Fun.rep. The reply is empty when p is
 * missing or when no template matches.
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
    public class Getmobandes : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
             
                Checklogin lg = new Checklogin();
                lg.Admincheck();
                string classdes = "";

                string defaulten = "";
                if (Request.Form["p"] != null)
                    defaulten = Fun.rep(Request.Form["p"].ToString());
                Response.ContentEncoding = System.Text.Encoding.GetEncoding(FeiShareLibrary.Fun.Webcode);

               string sql = "select classdes from e_moban where classen= @classen ";
                    SqlParameter[] my = {
            new SqlParameter("@classen", SqlDbType.VarChar,30)
,                        };
                    my[0].Value = defaulten;

                    SqlDataReader dr = DB.DataReader(sql, my);
                    if (dr.Read())
                    {
                        classdes = dr[0].ToString();
                       
                    }
                    dr.Close();
                    dr.Dispose();
                Response.Write(classdes);
                classdes = null;
                Response.End();
               
            }
        }
    }
