/*
 * Creates the mvc_userweixin table with a clustered primary key on id and an index on userid. It
 * then adds zonger and payway columns to e_order. Finally it fills both new columns from each
 * order's matching e_package row. Each statement is a separate call, so every later step sees the
 * objects created by the earlier ones.
 */
using System;
using System.Linq;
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
    public class Update_60_2 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录


            string sql = " CREATE TABLE [dbo].[mvc_userweixin] (\t[id] [int] IDENTITY (1, 1) NOT NULL ," +
        "\t[userid] [int] NULL ,\t[openid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ," +
        "\t[nickname][nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,\t[sex] [tinyint] NULL ,\t[city] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ," +
        "\t[province] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,\t[country] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,\t[headimgurl] [varchar] (200) COLLATE Chinese_PRC_CI_AS NULL ," +
        "\t[privilege] [varchar] (300) COLLATE Chinese_PRC_CI_AS NULL ,\t[unionid] [varchar] (50) COLLATE Chinese_PRC_CI_AS NULL ) ON [PRIMARY]   ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

            // The key is added right after the table is created, while the table is still empty.
            // An identity id therefore can't break the key.
            sql = " ALTER TABLE [dbo].[mvc_userweixin] WITH NOCHECK ADD " +
            "\tCONSTRAINT [PK_mvc_userweixin] PRIMARY KEY  CLUSTERED " +
            "\t(\t\t[id]\t)  ON [PRIMARY]  ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

            // This is a non-unique index on userid, so one userid can appear on several rows.
            sql = "CREATE  INDEX [mvc_userweixin_userid] ON [dbo].[mvc_userweixin]([userid]) ON [PRIMARY] ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);


            sql = "alter table [dbo].[e_order] ADD [zonger] [decimal](10,2) NULL ,[payway] [tinyint]  NULL ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);

            // This UPDATE…FROM only touches orders whose packageid matches an e_package id.
            // Example: an order with packageid 3 and package 3 having pfee 99.00 gets payway 2 and
            // zonger 99.00. An order with no matching package keeps NULL in both columns.
            sql = "UPDATE [dbo].[e_order] SET [payway]=2 ,[zonger] =b.pfee from  [dbo].[e_order] as a,[dbo].[e_package] as b where a.packageid=b.id ";
            FeiShareLibrary.DB.ExecuteNonQuery(sql);
           

        }
    }
}
