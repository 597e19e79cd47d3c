/*
 * Creates three tables, e_fapiao, mvc_log and e_card, after the admin login check. e_fapiao and
 * mvc_log each get a clustered primary key on their identity id, added by a separate ALTER that
 * follows each CREATE. Running the page a second time fails at the first CREATE, because e_fapiao
 * already exists.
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
    public class Update_60_3 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录


            string sql = " CREATE TABLE [dbo].[e_fapiao] (\t[id] [int] IDENTITY (1, 1) NOT NULL ," +
        "\t[userid] [int] NULL ,\t[orderid] [int] NULL ,\t[companyname][nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL ," +
         "\t[shuihao] [varchar] (32) COLLATE Chinese_PRC_CI_AS NULL ,[contact] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ," +
         "\t[address] [nvarchar] (120) COLLATE Chinese_PRC_CI_AS NULL ,\t[mobile] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,[remark] [nvarchar] (500) COLLATE Chinese_PRC_CI_AS NULL ," +
        "\t[addtime] [datetime] NULL ) ON [PRIMARY]  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            // The key is added in its own call after the CREATE, while the table is still empty.
            // The CREATE must already have run, or the ALTER has no table to change.
            sql = " ALTER TABLE [dbo].[e_fapiao] WITH NOCHECK ADD " +
            "\tCONSTRAINT [PK_e_fapiao] PRIMARY KEY  CLUSTERED (\t[id]\t)  ON [PRIMARY]  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            sql = "CREATE TABLE [dbo].[mvc_log] ([id] [int] IDENTITY (1, 1) NOT NULL ,\t[logtype] [tinyint] NULL ," +
          "\t[logjb] [tinyint] NULL ,[username] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,\t[cururl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ," +
          "\t[fromurl] [varchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,\t[logcon] [ntext] COLLATE Chinese_PRC_CI_AS NULL," +
         "[addtime] [datetime] NULL ) ON [PRIMARY]   ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            // The key is added the same way as for e_fapiao: it follows the CREATE of mvc_log and
            // applies to the identity id.
            sql = "ALTER TABLE [dbo].[mvc_log] WITH NOCHECK ADD CONSTRAINT [PK_mvc_log] PRIMARY KEY  CLUSTERED "
            + "\t([id])  ON [PRIMARY] ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            // e_card gets an identity id, but no primary key is added for it here. Its cardfee
            // column is decimal(8,2), which holds values up to 999999.99.
            sql = "CREATE TABLE [dbo].[e_card] ([id] [int] IDENTITY (1, 1) NOT NULL ,[cardnum] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ," +
            "\t[cardfee] [decimal](8,2) NULL ,\t[orderid] [int] NULL ) ON [PRIMARY]   ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

        }
    }
}
