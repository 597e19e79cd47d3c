/*
 * Adds two nullable columns to mvc_info, subtitle as nvarchar(120) and reporter as nvarchar(80),
 * and sets each to an empty string in every existing row. The statements run on every load of this
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Mvcbll;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class Update_48 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each ADD comes before its UPDATE because the UPDATE names the new column.
            string strsql = "alter table [dbo].[mvc_info] ADD [subtitle] [nvarchar] (120)  NULL ";
            DB.ExecuteNonQuery(strsql);
            strsql = "UPDATE [dbo].[mvc_info] SET [subtitle] ='' ";
            DB.ExecuteNonQuery(strsql);
            strsql = "alter table [dbo].[mvc_info] ADD [reporter] [nvarchar] (80)  NULL ";
            DB.ExecuteNonQuery(strsql);
            strsql = "UPDATE [dbo].[mvc_info] SET [reporter] ='' ";
            DB.ExecuteNonQuery(strsql);
        }
    }
}
