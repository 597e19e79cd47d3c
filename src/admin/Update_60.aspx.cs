/*
 * Renames the e_setting column run_type to mwidth, converts it to a nullable int and sets it to
 * 1078 in every row. The three steps must run in this order.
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
    public class Update_60 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            string sql = " exec sp_rename 'dbo.e_setting.run_type','mwidth','column' ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

            // This runs after the rename, so it targets mwidth. Any existing value that can't be
            // converted to int makes the ALTER fail.
            sql = " alter table [dbo].[e_setting] alter column  mwidth [int]  NULL ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            // There is no WHERE clause, so every e_setting row gets 1078 and the converted values
            // are overwritten.
            sql = "UPDATE [dbo].[e_setting] SET [mwidth]= 1078 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

        }
    }
}
