/*
 * Adds an integer goods column to mvc_info and sets it to 0 on every row.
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
    public class Update_57 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            string sql = "alter table [dbo].[mvc_info] ADD [goods] [int]  NULL ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            // This gives existing rows 0 instead of NULL. It is a separate call because a batch
            // that adds a column can't also reference that column.
            sql = "UPDATE [dbo].[mvc_info] SET [goods]=0 ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

        }
    }
}
