/*
 * Adds three text columns to e_ping and then fills them with empty strings in every existing row.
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
    public class Update_55_2 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            string sql = "alter table [dbo].[e_ping] ADD [pagename] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL,[newstitle] [nvarchar] (250) COLLATE Chinese_PRC_CI_AS NULL ,[issuedate] [varchar] (30) COLLATE Chinese_PRC_CI_AS NULL ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
            // There is no WHERE clause, so every e_ping row gets '' instead of NULL in all three
            // columns. It must be a separate call after the ALTER, because SQL Server resolves
            // column names when it compiles a batch.
            sql = "UPDATE [dbo].[e_ping] SET [pagename]='',[newstitle]='',[issuedate]='' ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

        }
    }
}
