/*
 * Adds three nullable bit flags to mvc_adminjb. It then sets them to 0 for every row and to 1 only
 * for the row with id 1.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using FeiShareLibrary;
using Mvcbll;
using Mvccom;
using System.Data.SqlClient;
namespace Obvavo.admin
{
    public class Update_63_4 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            string sql = " alter table [dbo].[mvc_adminjb] ADD [issafe]  [bit]  NULL,[islogsee]  [bit]  NULL,[islogdel]  [bit]  NULL  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

            // Setting every row to 0 first means every row ends up with 0 or 1 rather than NULL.
            sql = "UPDATE [dbo].[mvc_adminjb] SET [issafe] = 0 ,[islogsee] = 0 ,[islogdel] = 0  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            // This must run after the blanket reset. If the order were reversed, the row with id 1
            // would be reset back to 0.
            sql = "UPDATE [dbo].[mvc_adminjb] SET [issafe] = 1 ,[islogsee] = 1 ,[islogdel] = 1  where  [id] = 1  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
