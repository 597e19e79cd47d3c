/*
 * Copies fields from user tables whose names start with "Sheet" into mvc_info, matching rows by
 * doccode. First it collects the table names. Then it reads maintitle, bak and bkfilename from
 * each table. A row whose bak is the 图片新闻 literal goes to Update, another non-blank bak goes to
 * Update2, and a blank bak is skipped. Both methods match mvc_info on doccode, using the sheet's
 * bkfilename as the value.
 */
using System;
using System.Data;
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
using System.Collections.Generic;
namespace Obvavo.admin
{
    public class Update_Content_xz2 : System.Web.UI.Page
    {
        protected HtmlForm form1;

        /// <summary>
        /// Holds one table name from the sysobjects query.
        /// </summary>
        public class Sheet
        {
            public string Sheetname;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            Response.Write("正在更新……");
            Response.Flush();
            Session.Timeout = 99999;
            int outtime = 9999;
            // In sysobjects, xtype 'U' selects user tables. LIKE 'Sheet%' keeps those whose names
            // begin with Sheet, such as Sheet1 or Sheet1$.
            string sql = "select name from sysobjects where xtype='U' and name like 'Sheet%'  ";
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sql, null, outtime);
            string kws = "";
            List<Sheet> shelist = new List<Sheet>();
            while (dr.Read())
            {
                kws = dr[0].ToString();
                Sheet sheet = new Sheet();
                sheet.Sheetname = kws;
                shelist.Add(sheet);
            }
            // All names are buffered in shelist and this reader is closed before any sheet is
            // queried. That way the page never has two of its readers open at once.
            dr.Close();
            dr.Dispose();
            kws = "";
            foreach (Sheet sheetitem in shelist)
            {
                kws = sheetitem.Sheetname;
                // The name is wrapped in brackets, with any ] doubled to ]]. So a name like
                // Sheet]1 is quoted as [Sheet]]1]. Every sheet must have maintitle, bak and
                // bkfilename columns, or the query fails.
                sql = "select " +
                    "maintitle,bak,bkfilename from   [" + kws.Replace("]", "]]") + "]";
                dr = FeiShareLibrary.DB.DataReader(sql, null, outtime);
                string maintitle = "";
                string bak = "";
                string bkfilename = "";
                while (dr.Read())
                {
                    maintitle = dr["maintitle"].ToString();
                    bak = dr["bak"].ToString();
                    bkfilename = dr["bkfilename"].ToString();
                    // Trim means a bak padded with spaces still matches the literal.
                    if (bak.Trim() == "图片新闻")
                    {
                        int m = Update(maintitle, bak, bkfilename);
                    }
                    else if(bak.Trim()!="")
                    {
                        // This is for a non-blank bak that isn't the 图片新闻 literal. Only bak is
                        // copied, and title, subtitle and ispic stay as they are.
                        int m = Update2( bak, bkfilename);

                    }
                }
                dr.Close();
                dr.Dispose();
            }

            Response.Write("西藏文章内容更新完成!<br>本次更新为一次性图片更新 -20221014！");
        }


        /// <summary>
        /// Marks every mvc_info row whose doccode equals the sheet's bkfilename as a picture item.
        /// It sets subtitle to maintitle, sets title to the 图片新闻 literal, sets ispic to 1 and
        /// copies bak. If no row matches, nothing changes. If several rows share the doccode, all
        /// of them are updated.
        /// </summary>
        protected int Update(string maintitle, string bak, string doccode)
        {
            int rs;
            int outtime = 9999;
            string sql = "update [mvc_info]  set subtitle=@maintitle,[title]='图片新闻',ispic=1,[bak]=@bak where doccode=@doccode ";
            SqlParameter[] parm ={
             new SqlParameter("@maintitle", SqlDbType.NVarChar ,436),
             new SqlParameter("@bak", SqlDbType.NVarChar ,300),
                    new SqlParameter("@doccode", SqlDbType.VarChar ,300)};

            parm[0].Value = maintitle;
            parm[1].Value = bak;
            parm[2].Value = doccode;
            rs = FeiShareLibrary.DB.ExecuteNonQuery(sql, parm, outtime);
            return rs;
        }

        /// <summary>
        /// Copies only bak to every mvc_info row whose doccode equals the sheet's bkfilename. It
        /// returns the helper's ExecuteNonQuery result.
        /// </summary>
        protected int Update2( string bak, string doccode)
        {
            int rs;
            int outtime = 9999;
            string sql = "update [mvc_info]  set [bak]=@bak where doccode=@doccode ";
            SqlParameter[] parm ={
                    new SqlParameter("@bak", SqlDbType.NVarChar ,300),
                    new SqlParameter("@doccode", SqlDbType.VarChar ,300)};

            parm[0].Value = bak;
            parm[1].Value = doccode;     
            rs = FeiShareLibrary.DB.ExecuteNonQuery(sql, parm, outtime);
            return rs;
        }
    }
}
