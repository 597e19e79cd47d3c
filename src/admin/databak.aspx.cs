/*
 * Backs up the site's SQL Server database to a .bak file under the site's data folder. The button
 * handler checks the haoedit permission and takes the database name from the second segment of the
 * ConnectionString app setting. It then builds a file name, creates the folder if needed, runs a
 * BACKUP DATABASE statement, and shows the file's full path.
 */
using System;
using Mvcbll;
using FeiShareLibrary;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;

namespace Obvavo.admin
{
    public partial class Databak : System.Web.UI.Page
    {
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
            }
            Literal1.Text = "数据库备份";
        }

        protected void Edit_Click(object sender, EventArgs e)
        {
            //权限判断
            Mvc_adminjbbll.Verifi("haoedit");
            Server.ScriptTimeout = 999999;  //防止超时
            int isdate = 1;
            isdate = System.Convert.ToUInt16(isdate_txt.Checked);
            // Server.MapPath turns the site-relative folder into a physical path, which the
            // database server then writes to.
            string dirtoabak = Server.MapPath(Fun.Webdirectory+Fun.Savedata + "/database/");
            string strFileName = "";
            System.Random rand = new Random(); //初始化随机数对象
            string namedate = "";
            //从web.config中获得要备份的数据库
            string s = ConfigurationManager.AppSettings["ConnectionString"].Split(';')[1].Split('=')[1].Trim();
            // With the date box checked, the name is eight yyyyMMdd digits followed by a random
            // number from 0 to 999. Unchecked, the database name itself is used, so each such
            // backup goes to the same file.
            if (isdate == 1)
                namedate = System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace("-", "").Replace(":", "").Replace(" ", "") + rand.Next(1000).ToString();
            else namedate = s;  //固定名称
            strFileName = dirtoabak + namedate + ".bak";
            if (!Directory.Exists(dirtoabak))
            {
                Directory.CreateDirectory(dirtoabak);
            }
            // WITH INIT replaces any backup sets already in the file, and STATS=10 reports
            // progress every 10 percent.
            string sqlstr = "BACKUP DATABASE " + s + " TO "
            + " DISK = N'" + strFileName + "' WITH INIT" //路径
            + ", NOUNLOAD" //要改善性能的话,还可以加几个参数
            + ",NAME = N'" + s + "'"  //备份集的名称
            + ",NOSKIP"
            + ",STATS=10"
            + ",NOFORMAT";
            int count = DB.ExecuteNonQuery(sqlstr);

            // The message shows the physical server path, not a URL.
            Literal2.Text = "<div class=\"databasesuc\">数据库备份成功!备份文件名：" + strFileName + "</div>";

        }

        /// <summary>
        /// Gives the markup the site's web directory from Fun.Webdirectory.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
