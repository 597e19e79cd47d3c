/*
 * Shows and saves the single sign-on settings, a signing key and a user URL, which are kept in the
 * e_signon table. On the first request Showdata reads the first row and fills the two text boxes
 * and the last-saved label. make_Click only puts a new key in the text box, and nothing is stored
 * until Edit_Click passes both text box values to E_signonbll.Update and reloads the page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;
using Mvcbll;
using Mvcmode;

namespace Obvavo.admin
{
    /// <summary>
    /// SSO电子期刊单点登录设置
    /// </summary>
    public class SSO : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox signkey_txt;
        protected Button make_key;
        protected TextBox userurl_txt;
        protected Literal lasttime_txt;
        protected Button Add;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// 页面加载
        /// </summary>

        protected void Page_Load(object sender, EventArgs e)
        {
            // The boxes are filled only on the first request, so on a postback the values the user
            // typed stay in place for Edit_Click to read.
            if (!IsPostBack)
            {
                string action = "";
                if (Request.QueryString["action"] != null) action = Request.QueryString["action"].ToString();
                this.Literal1.Text = "网站凭证KEY";
                this.Showdata();
            }
        }

        /// <summary>
        /// 数据显示
        /// </summary>
        protected void Showdata()
        {
            string lasttime = "";
            string sql = " select signkey,userurl,lasttime from e_signon ";
            SqlDataReader dr = DB.DataReader(sql);
            // Only the first returned row is used; with no rows the boxes stay empty and the label
            // shows an empty time.
            if (dr.Read())
            {
                this.signkey_txt.Text = dr["signkey"].ToString();
                this.userurl_txt.Text = dr["userurl"].ToString();
                lasttime = dr["lasttime"].ToString();
            }
            dr.Close();
            dr.Dispose();
            this.lasttime_txt.Text = "上次保存时间：" + lasttime;
        }
        //生成凭证KEY
        protected void make_Click(object sender, System.EventArgs e)
        {
            string strText ="";
            Guid g;
            g = Guid.NewGuid();
            // Removing the hyphens from the 36-character GUID text leaves a 32-digit hexadecimal
            // key.
            strText = g.ToString().Replace("-", "");
            this.signkey_txt.Text = strText;
            Fun.Alert("生成成功！", this.Page);            
        }
        protected void Edit_Click(object sender, EventArgs e)
        {
            // The permission check with code "haoedit" runs before any form value is read or
            // saved.
            Mvc_adminjbbll.Verifi("haoedit");
            string signkey = this.signkey_txt.Text;
            string userurl = this.userurl_txt.Text;
            Mvcbll.E_signonbll bll = new E_signonbll();
            bll.Update(signkey, userurl);

            // Redirecting to SSO.aspx makes the next request a fresh GET, so Showdata shows what
            // is now stored.
            Response.Write("<script>alert('已保存！' );window.location.href='SSO.aspx';</script>");
            Response.End();
        }

        /// <summary>
        ///HTTP文件地址
        /// </summary>
        protected string Webd()
        {
            return FeiShareLibrary.Fun.Webdirectory;
        }

        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

    }
}
