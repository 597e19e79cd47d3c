/*
 * Runs the manager login page. On load, ?action=out clears the Id and Adminuser session keys and
 * reloads the page. On the button, the captcha kept in the session is checked first, then the
 * cleaned user name and password. The Md5 of the posted password is looked up in mvc_admin with
 * the name. Each failed or successful lookup is logged through Mvc_logbll. A match stores the id
 * and name in the session, stamps lasttime and goes to the admin home.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin.login
{
    /// <summary>
    /// The manager login: the captcha of CheckCode.aspx, then the account of mvc_admin whose
    /// stored password is Fun.Md5 of the hash the form posts. ?action=out logs out.
    /// </summary>
    public class Default : System.Web.UI.Page
    {
        protected TextBox adminuser_txt;
        protected TextBox adminpass_txt;
        protected TextBox checkcode_txt;
        protected Button Login;
        protected Literal Message;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["action"] == "out")
            {
                Session.Remove("Id");
                Session.Remove("Adminuser");
                // Redirecting drops the query string, so reloading the page does not log out
                // again.
                Response.Redirect("Default.aspx");
            }
        }

        protected void Login_Click(object sender, EventArgs e)
        {
            string code = Session["CheckCode"] == null ? "" : Session["CheckCode"].ToString();
            // The code is removed before it is compared, so each captcha serves one attempt, even
            // a failed one.
            Session.Remove("CheckCode");
            // With no code in the session, every entry is rejected. Otherwise the case of the
            // letters is ignored.
            if (code == "" || !string.Equals(code, checkcode_txt.Text.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                Message.Text = "验证码错误！";
                return;
            }
            string adminuser = Fun.userrep(adminuser_txt.Text);
            string adminpass = Fun.userrep(adminpass_txt.Text);
            if (adminuser == "" || adminpass == "")
            {
                Message.Text = "用户名和密码不能为空！";
                return;
            }
            SqlParameter[] p = { new SqlParameter("@adminuser", SqlDbType.VarChar, 50), new SqlParameter("@adminpass", SqlDbType.VarChar, 50) };
            p[0].Value = adminuser;
            // The column holds Fun.Md5 of the posted text, so the digest is compared, never the
            // entry itself.
            p[1].Value = Fun.Md5(adminpass);
            // The check below reads 0 as no such account.
            int id = DB.ExecuteScalar("select id from mvc_admin where adminuser=@adminuser and adminpass=@adminpass", p);
            string referrer = Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString();
            if (id == 0)
            {
                Mvc_logbll.Insert(1, 2, adminuser, Request.RawUrl, referrer, "登录失败：用户名或密码错误", Fun.GetIP());
                Message.Text = "用户名或密码错误！";
                return;
            }
            Session["Id"] = id;
            Session["Adminuser"] = adminuser;
            SqlParameter[] q = { new SqlParameter("@id", SqlDbType.Int) };
            q[0].Value = id;
            DB.ExecuteNonQuery("update mvc_admin set lasttime=getdate() where id=@id", q);
            Mvc_logbll.Insert(1, 1, adminuser, Request.RawUrl, referrer, "登录成功", Fun.GetIP());
            Response.Redirect("../default.aspx");
        }
    }
}
