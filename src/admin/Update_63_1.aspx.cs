/*
 * Creates the mvc_key table, with an identity id and a single ntext keyword column, after the
 * admin login check.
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
    public class Update_63_1 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            // No primary key or index is created for mvc_key. A second run fails because the table
            // already exists.
            string sql = " CREATE TABLE [dbo].[mvc_key] ([id] [int] IDENTITY (1, 1) NOT NULL ,[keyword] " +
                " [ntext] COLLATE Chinese_PRC_CI_AS NULL) ON [PRIMARY]      ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
