/*
 * Shows one e_article row for editing and deletes it when action=del. Page_Load routes between
 * delete and display. Showdata fills the form and then marks the row as read. Edit_Click writes
 * the edited fields back through E_articlebll.Update and returns the browser to the page it came
 * from.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Mvcbll;
using Mvccom;
using FeiShareLibrary;

using System.Data.SqlClient;

namespace Obvavo.admin
{
    public partial class Tougaoedit : System.Web.UI.Page
    {
        public int typeid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            string webd = Webd();
            typeid = E_settingbll.Sitesetting.E_type;

            if (!IsPostBack)
            {
                // The Add button runs the checkform client script before posting.
                Add.Attributes.Add("onclick", "return checkform();");
                // Falls back to Tougaomanage.aspx when the browser sends no referrer.
                string strref = "Tougaomanage.aspx";
                if (Request.UrlReferrer != null) strref = Request.UrlReferrer.ToString();
                fromrefer.Value = strref;

                string action = "";
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());

                // Verifi runs with haodel before Del; the success alert and Response.End follow,
                // so Showdata is never reached.
                if (action == "del" && id != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Tougaomanage.aspx");
                    E_articlebll articbll = new E_articlebll();
                    int isdel = articbll.Del(id);
                    Response.Write("<script>alert('投稿删除成功！');this.location.href='Tougaomanage.aspx';</script>");
                    Response.End();
                }
                Literal1.Text = "投稿修改";
                Showdata(id);

            }
        }

        #region 增加内容

        protected void Showdata(int id)
        {

            // Reads the row by id; if nothing matches, the controls stay empty but the read-flag
            // update below still runs.
            string strsql = "select id,title,[content],fordoc,contact,tel,email,isread,addtime from e_article where id=" + id.ToString();

            SqlDataReader dr = DB.DataReader(strsql);
            {
                if (dr.Read())
                {
                    id_txt.Value = id.ToString();
                    title_txt.Text = dr["title"].ToString();
                    contact_txt.Text = dr["contact"].ToString();
                    bool q_isread = false;
                    if (dr["isread"] == null) q_isread = false;
                    else
                    {
                        q_isread = Convert.ToBoolean(dr["isread"]);
                    }
                    content_txt.Value = dr["content"].ToString();
                    string fordoc = dr["fordoc"].ToString();

                    // The attachment path is kept in a hidden field so Edit_Click writes it back
                    // unchanged.
                    fordoc_txt.Value = fordoc;

                    fordoc_show.Text = fordoc;
                    // The download link joins the site web directory and the stored path.
                    string furl = Fun.Webdirectory + fordoc;
                    fordoc_down.Text = "<a href=\"" + furl + "\" target=\"_blank\">下载</a>";

                    tel_txt.Text = dr["tel"].ToString();
                    email_txt.Text = dr["email"].ToString();
                    addtime_txt.Text = dr["addtime"].ToString();
                }
                dr.Close();
                dr.Dispose();

                // Opening the edit page sets isread=1 for this id; when no row matched, the update
                // changes nothing.
                strsql = " update e_article  set isread=1  where id=" + id.ToString();
                int isread = 0;
                isread = DB.ExecuteNonQuery(strsql);
            }
        }



        protected void Edit_Click(object sender, EventArgs e)
        {
            // Verifi runs with haoedit before the form is read.
            Mvc_adminjbbll.Verifi("haoedit");

            int id = 0;
            id = Fun.Toint(id_txt.Value);
            string title = title_txt.Text;
            string content = content_txt.Value;
            string tel = tel_txt.Text;
            string email = email_txt.Text;
            string contact = contact_txt.Text;
            // The stored attachment path comes from the hidden field, so editing never changes the
            // file.
            string fordoc = fordoc_txt.Value;
            // A saved row is always stored as read.
            int isread = 1;

            E_articlebll articlebll = new E_articlebll();
            int isupdate = articlebll.Update(title, content, fordoc, contact, tel, email, isread, id);

            string gopage = "";
            gopage = fromrefer.Value;
            // With no stored referrer, the browser goes back to Tougaomanage.aspx; the target is
            // JavaScript-encoded first.
            if (gopage == "") gopage = "Tougaomanage.aspx";

            Response.Write("<script>alert('投稿修改成功！');this.location.href='" + HttpUtility.JavaScriptStringEncode(gopage) + "';</script>");
        }
        #endregion

        protected string Webd()
        {
            string webd = Fun.Webdirectory;
            return webd;
        }

        public Admin Master
        {
            get
            {
                return (Admin)base.Master;
            }
        }
    }

}
