/*
 * Admin form for creating a user. On first load Page_Load sets the heading, switches to edit mode
 * when action=edit comes with a nonzero id, and fills the level dropdown from mvc_userjb with a
 * placeholder and a default of 2. Add_Click calls Mvc_adminjbbll.Verifi with haoadd and takes the
 * area from the deepest chosen selector. It then inserts the login record, uses the returned id to
 * insert the registration record, and reloads the page with a script alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Obvavo.admin.controls;
using FeiShareLibrary;
using Mvcbll;

namespace Obvavo.admin
{
    public class Useradd : System.Web.UI.Page
    {
        protected Literal Literal1;
        protected TextBox user_en_txt;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox user_pwd_txt;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected CustomValidator CustomValidator2;
        protected TextBox user_pwdI_txt;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected CustomValidator Customvalidator4;
        protected TextBox user_que_txt;
        protected TextBox user_ans_txt;
        protected DropDownList jbid_txt;
        protected TextBox usernick_txt;
        protected TextBox realname_txt;
        protected Areaclass Areaclass1;
        protected TextBox usersfz_txt;
        protected TextBox contact_txt;
        protected TextBox email_txt;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox tel_txt;
        protected TextBox fax_txt;
        protected TextBox mobile_txt;
        protected TextBox address_txt;
        protected TextBox postcode_txt;
        protected TextBox userqq_txt;
        protected TextBox userweb_txt;
        protected Upsmall Upsmall1;
        protected HiddenField action_txt;
        protected HiddenField id_txt;
        protected Button Add;
        protected Button Edit;
        protected ValidationSummary ValidationSummary1;

        /// <summary>
        /// Exposes the master page typed as Admin; the cast throws InvalidCastException if the page
        /// uses another master.
        /// </summary>
        public new Admin Master
        {
            get { return (Admin)base.Master; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the upload control always has the site
            // directory.
            string webd = Webd();
            Upsmall1.Webd = webd;
            if (!IsPostBack)
            {
                // A false result from the client checkform() cancels the Add postback.
                Add.Attributes.Add("onclick", "return checkform();");
                string action = "";
                if (Request.QueryString["action"] != null) action = Request.QueryString["action"].ToString();
                int id = 0;
                // int.Parse throws FormatException for a non-numeric id.
                if (Request.QueryString["id"] != null) id = int.Parse(Request.QueryString["id"].ToString());
                string strSql = "";
                Literal1.Text = "用户添加";
                Edit.Visible = false;
                // Edit mode only swaps the buttons and stores the action and id in hidden fields;
                // an id of 0 keeps the page in add mode.
                if (action == "edit" && id != 0)
                {
                    Literal1.Text = "用户修改";
                    Add.Visible = false;
                    Edit.Visible = true;
                    action_txt.Value = "edit";
                    id_txt.Value = id.ToString();
                }

                strSql = "select id,jbname from mvc_userjb  ";
                SqlDataReader sr = DB.DataReader(strSql);
                try
                {
                    jbid_txt.DataSource = sr;
                    jbid_txt.DataValueField = "id";
                    jbid_txt.DataTextField = "jbname";
                    jbid_txt.DataBind();
                    // The placeholder with an empty value is inserted after binding so it sits at
                    // index 0.
                    jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
                }
                finally
                {
                    sr.Close();
                    sr.Dispose();
                }
                // Selects level 2 by default; if the list has no value 2, the setter throws and
                // the catch falls back to null.
                try
                {
                    jbid_txt.SelectedValue = "2";
                }
                catch
                {
                    jbid_txt.SelectedValue = null;
                }

            }

        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoadd");

            int depth = Areaclass1.Depth;
            string areaid = "";
            int area_id = 0;

            // Reads sel0 through selDepth inclusive; each non-empty value overwrites area_id, so
            // the deepest chosen level wins, e.g. sel0=3, sel1=17 and an empty sel2 give 17.
            for (int ji = 0; ji <= depth; ji++)
            {
                areaid = "sel" + ji;
                if (Request.Form[areaid] != null && Request.Form[areaid] != "")
                    area_id = int.Parse(Request.Form[areaid].ToString());
            }
            //基本数据
            string user_en = user_en_txt.Text;
            // Only the Fun.Md5 result of the password is passed to Insert.
            string user_pwd = Fun.Md5(user_pwd_txt.Text);
            string user_que = user_que_txt.Text;
            string user_ans = user_ans_txt.Text;
            Mvc_userbll bll = new Mvc_userbll();
            int vip = 0;
            int usertype = 1;
            int jbid = Fun.Toint(jbid_txt.SelectedValue);
            // A level that parses to 0 falls back to 2, the same default that Page_Load selects.
            if (jbid==0) jbid = 2;
            string loginip = "";
            int t = bll.Insert(user_en, user_pwd, user_que, user_ans, vip, usertype, jbid, loginip);
            // The value Insert returns is used as the user id of the registration record.
            int userid = t;
            //用户注册表
            Mvc_userregbll reg = new Mvc_userregbll();
            int lookvip = 0;
            string picsmall = Upsmall1.Picsmall; //上传小图片
            string usernick = usernick_txt.Text;
            string realname = realname_txt.Text;
            string usersfz = usersfz_txt.Text;
            string contact = contact_txt.Text;
            string email = email_txt.Text;
            string tel = tel_txt.Text;
            string fax = fax_txt.Text;
            string mobile = mobile_txt.Text;
            string address = address_txt.Text;
            string postcode = postcode_txt.Text;
            string userqq = userqq_txt.Text;
            string userweb = userweb_txt.Text;
            // The sex, birthday, industry and post fields must be posted, since ToString is called
            // on them directly; only degree is null-checked and otherwise stays empty. A birthday
            // of two characters or fewer is stored as empty.
            int sex = Fun.Toint(Request.Form["sex"].ToString());
            string birthday = "";
            if (Request.Form["birthday"].ToString().Length > 2) birthday = Fun.haorep(Request.Form["birthday"].ToString());
            int industry = Fun.Toint(Request.Form["industry"].ToString());
            string post = Fun.haorep(Request.Form["post"].ToString());
            string degree = ""; 
            if (Request.Form["degree"]!=null) degree = Fun.haorep(Request.Form["degree"].ToString());

            t = reg.Insert(area_id, userid, usernick, realname, lookvip, usersfz,
                contact, email, tel, fax, mobile, address, postcode, userqq, userweb, picsmall, birthday, sex, industry, post,degree);

            // The script shows an alert, then reloads UserAdd.aspx with an empty form.
            Response.Write("<script>alert('用户添加成功！');this.location.href='UserAdd.aspx';</script>");
        }

        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
