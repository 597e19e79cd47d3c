/*
 * Rewrites the content column of every mvc_info row. Page_Load reads each id and content through a
 * data reader and passes the content through Fun.ClearHTML. It then writes the result back through
 * Update, one parameterised UPDATE per row.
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
namespace Obvavo.admin
{
    public class Update_Content : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Checklogin cl = new Checklogin();
            cl.Admincheck();//检查管理员有没有登录
            Response.Write("正在更新……");
            // The flush sends the progress text to the browser before the long loop starts.
            Response.Flush();
            // Session.Timeout is measured in minutes, so this keeps the session alive for a
            // long-running pass.
            Session.Timeout = 99999;
            string sql = "select id,[content] from  mvc_info ";

            int outtime = 9999;
            // outtime is handed to the DB helper, and Update passes the same value to its call.
            SqlDataReader dr = FeiShareLibrary.DB.DataReader(sql, null, outtime);
            string allcontent = "";
            int id = 0;
            while (dr.Read())
            {
                id = Fun.Toint(dr["id"].ToString());
                allcontent = dr["content"].ToString();
                allcontent = Fun.ClearHTML(allcontent);
                int m = Update(allcontent, id);
            }

            dr.Close();
            dr.Dispose();
            Response.Write("文章内容更新完成!<br>本次更新使文章段落自动空两格！");
        }


        protected int Update( string content, int id)
        {
            int rs;
            int outtime = 9999;
            string sql = "update [mvc_info]  set  [content]=@content where id=@id ";
            SqlParameter[] parm ={
                     new SqlParameter("@content", SqlDbType.NText),
                    new SqlParameter("@id", SqlDbType.Int, 4)};

            parm[0].Value = content;
            parm[1].Value = id;
           
            rs = FeiShareLibrary.DB.ExecuteNonQuery(sql, parm, outtime);
            return rs;
        }
    }
}
