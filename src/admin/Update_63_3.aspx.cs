/*
 * Creates the mvc_excel table, after the admin login check. It has an identity id plus name, file,
 * table-name, directory, flag, type and time columns.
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
    public class Update_63_3 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            // All columns except id are nullable, and no primary key is added. A second run fails
            // because the table already exists.
            string sql = " CREATE TABLE [dbo].[mvc_excel] ([id][int] IDENTITY(1, 1) NOT NULL,[excelname] " +
                "[nvarchar] (120) COLLATE Chinese_PRC_CI_AS NULL ,[excelfile][varchar] (80) COLLATE Chinese_PRC_CI_AS NULL ," +
                "[tablename][varchar] (50) COLLATE Chinese_PRC_CI_AS NULL,[isdata][tinyint] NULL , [isimport] [tinyint] NULL ," +
                "[filedir] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL,[exceltype] [tinyint] NULL,[exceleg][tinyint] NULL, " +
                "[addtime][datetime] NULL) ON[PRIMARY]  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
        }
    }
}
