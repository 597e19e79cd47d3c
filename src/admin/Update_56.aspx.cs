/*
 * Changes the type and length of three mvc_userreg columns to varchar, after the admin login
 * check.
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
    public class Update_56 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            // The three ALTER COLUMN statements are separated by semicolons and sent in one call.
            // Existing values must fit the new lengths (120, 500 and 500 characters) or SQL Server
            // rejects the change.
            string sql = "alter table [dbo].[mvc_userreg] alter column  [packageid] [varchar] (120) COLLATE Chinese_PRC_CI_AS NULL; alter table [dbo].[mvc_userreg] alter column [starttime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL; alter table [dbo].[mvc_userreg] alter column [endtime] [varchar] (500) COLLATE Chinese_PRC_CI_AS NULL";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

        }
    }
}
