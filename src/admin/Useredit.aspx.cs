/*
 * Loads one registered user's record into an admin edit form and writes the edited values back. On
 * the first request, Page_Load reads action, id and userid from the query string, handles a delete
 * and ends the response, fills jbid_txt from mvc_userjb, then calls Showdata to copy the record
 * into the controls. Showdata keeps the record's own id and userid in hidden fields, and
 * Edit_Click reads them back. Edit_Click updates the account row through Mvc_userbll, may call
 * UpdateDateClear, then updates the profile row through Mvc_userregbll and redirects to
 * Usermanage.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mvcmode;
using Mvcbll;
using FeiShareLibrary;
using System.Collections.Generic;

namespace Obvavo.admin
{
    public partial class Useredit : System.Web.UI.Page
    {
        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }

        /// <summary>
        /// Holds the record that Showdata displays; Showdata replaces this object on the first load
        /// only.
        /// </summary>
        public Mvc_userreg userreg = new Mvc_userreg();


        public List<E_package> packagelist = new List<E_package>();
        protected void Page_Load(object sender, EventArgs e)
        {
           
            // Runs on every request, postbacks included, not only on the first load.
            string webd = Webd();
            this.Upsmall1.Webd = webd;
            this.userreg.Sex = 0;
            if (!this.IsPostBack)
            {
                Add.Attributes.Add("onclick", "return checkform();");
                string action = "";
                // Missing parameters keep their defaults, an empty action and zero ids; int.Parse
                // throws FormatException when a value is present but not numeric.
                if (Request.QueryString["action"] != null)
                    action = Request.QueryString["action"].ToString();
                int id = 0;
                if (Request.QueryString["id"] != null)
                    id = int.Parse(Request.QueryString["id"].ToString());
                int userid = 0;
                if (Request.QueryString["userid"] != null)
                    userid = int.Parse(Request.QueryString["userid"].ToString());
                string sql = "";   
                // A delete needs action "del" and a non-zero userid. Response.End stops the
                // request here, so the list binding and Showdata below never run for a delete.
                if (action == "del" && userid != 0)
                {
                    Mvc_adminjbbll.Verifi("haodel", "Usermanage.aspx");
                    Mvc_userregbll userregbll = new Mvc_userregbll();
                    int result = userregbll.Deluserreg(userid);
                    Response.Write("<script>alert('用户删除成功！');this.location.href='Usermanage.aspx';</script>");
                    Response.End();
                }
               
                this.Literal1.Text = "用户修改";
                sql = "select id,jbname from mvc_userjb  ";

                // The reader is closed in finally, so it is released even if DataBind throws. The
                // first item, inserted after binding, has an empty value, and Edit_Click maps that
                // choice to 2.
                SqlDataReader dr = DB.DataReader(sql, null);
                try
                {
                    jbid_txt.DataSource = dr;
                    jbid_txt.DataValueField = "id";
                    jbid_txt.DataTextField = "jbname";
                    jbid_txt.DataBind();
                    jbid_txt.Items.Insert(0, new ListItem("请选择", ""));
                }
                finally
                {
                    dr.Close();
                    dr.Dispose();
                }
                Showdata(id);
            }
        }


        /// <summary>
        /// Fills the form from one Mvc_userreg record. A positive query-string userid wins and is
        /// passed with 1; otherwise id is passed with 0 to Mvc_userregbll.Userreg. The record's Id
        /// and Userid then go into hidden fields, so Edit_Click saves the record that was shown
        /// rather than re-reading the URL.
        /// </summary>
        protected void Showdata(int id)
        {
            // Turns off the validators declared beside the two password boxes, so the form can
            // post with the password left blank.
            RequiredFieldValidator4.Enabled = false;
            CustomValidator2.Enabled = false;
            RequiredFieldValidator5.Enabled = false;
            Customvalidator4.Enabled = false;


            int userid = 0;
            if (Request.QueryString["userid"] != null)
                userid = int.Parse(Request.QueryString["userid"].ToString());
            if (userid > 0)
                this.userreg = Mvc_userregbll.Userreg(userid, 1);
            else
                this.userreg = Mvc_userregbll.Userreg(id, 0);
          
            int areaid = 0;//省市
            areaid = this.userreg.Cityid;
            this.Areaclass1.Areaid = areaid;

            id_txt.Value = this.userreg.Id.ToString();
            userid = this.userreg.Userid;
            userid_txt.Value = userid.ToString();
            this.Upsmall1.Picsmall = this.userreg.Userlogo;
          
            // Setting SelectedValue throws when the value is not among the items, for example a
            // Jbid with no row in mvc_userjb. The catch then clears the selection instead of
            // failing the page.
            try
            {
                jbid_txt.SelectedValue = this.userreg.User.Jbid.ToString();
            }
            catch
            {
                jbid_txt.SelectedValue = null;
            }
            try
            {
                user_state_txt.SelectedValue = this.userreg.User.User_state.ToString();
            }
            catch
            {
                user_state_txt.SelectedValue = null;
            }
            usernick_txt.Text = this.userreg.Usernick;
           
            realname_txt.Text = this.userreg.Realname;            
            usersfz_txt.Text = this.userreg.Usersfz;
            
   
          
            contact_txt.Text = this.userreg.Contact;
            email_txt.Text = this.userreg.Email;
            
            tel_txt.Text = this.userreg.Tel;
            fax_txt.Text = this.userreg.Fax;
            mobile_txt.Text = this.userreg.Mobile;
            address_txt.Text = this.userreg.Address;
            postcode_txt.Text = this.userreg.Postcode;
            userqq_txt.Text = this.userreg.Userqq;
            userweb_txt.Text = this.userreg.Userweb;

               
            this.user_en_txt.Text = this.userreg.User.User_en;
            this.user_que_txt.Text = this.userreg.User.User_que;
            this.user_ans_txt.Text = this.userreg.User.User_ans;

            // Packages are looked up only when the record names some; otherwise the list stays
            // empty.
            if(this.userreg.Packageid!="")
            {
                packagelist = E_packagebll.GetPackageList(this.userreg.Packageid);
            }

            // Under Isfee 1 the checkbox starts unchecked, and Edit_Click reads it only under the
            // same setting.
            if (E_settingbll.Sitesetting.Isfee == 1)
            {
                isclear.Checked = false;
            }
        }
        /// <summary>
        /// Saves in two steps, using the ids that Showdata stored in the hidden fields. First it
        /// updates the account row: login name, optional new password, question, answer, state and
        /// jbid. It then updates the profile row.
        /// </summary>
        protected void Edit_Click(object sender, EventArgs e)
        {
            Mvc_adminjbbll.Verifi("haoedit", null);

            int tp = Areaclass1.Depth;//省
          

            int id = Fun.Toint(id_txt.Value);
            int userid = Fun.Toint(userid_txt.Value);


            string areaid = "";
            int sel = 0;
            // Reads the posted selects sel0 through selDepth and keeps the last non-empty one, so
            // sel ends as the deepest area chosen. For example, Depth 2 with sel0=3, sel1=15 and
            // sel2 empty gives 15. If nothing is chosen, sel stays 0.
            for (int i = 0; i <= tp; i++)
            {
                areaid = "sel" + i.ToString();
                if (Request.Form[areaid] != null && Request.Form[areaid] != "")
                    sel = int.Parse(Request.Form[areaid].ToString());
            }
            string user_en = user_en_txt.Text;
            string user_pwd = Fun.userrep(user_pwd_txt.Text.ToString());

            string user_pwdI = Fun.userrep(user_pwdI_txt.Text.ToString());

            string Userpass = "";
            // An entry of one character or less leaves Userpass empty for Update. A longer entry
            // must match the confirmation after Fun.userrep, and is then stored as Fun.Md5 of the
            // entry. On a mismatch the page reloads with the record id and nothing is saved.
            if (user_pwd.Length > 1)
            {

                if (user_pwd != user_pwdI)
                {
                    Fun.script("alert('两次输入密码不一致！');this.location.href='Useredit.aspx?id=" + id.ToString() + "';", this.Page, "passclassscript");
                    return;
                }
                else
                    Userpass = Fun.Md5(user_pwd);
            }

            string user_que = user_que_txt.Text;
            string user_ans = user_ans_txt.Text;
            Mvc_userbll userbll = new Mvc_userbll();
            int user_type = 0;
            int user_state = Fun.Toint(user_state_txt.SelectedValue);
            int jbid = Fun.Toint(jbid_txt.SelectedValue);
            // An empty or unset choice yields 0, which is replaced by 2 before saving.
            if (jbid == 0)
                jbid = 2;

            int result = userbll.Update(userid, user_en, Userpass, user_que, user_ans, user_type, user_state, jbid);

            Mvc_userregbll userregbll = new Mvc_userregbll();

            int proid = 0;//省
           

            string userlogo = Upsmall1.Picsmall;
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
            


          

            // These values come straight from Request.Form rather than from server controls, and
            // ToString is called without a null check, so sex, birthday, industry and post must be
            // posted. Only degree is optional. Birthday is kept only when longer than two
            // characters.
            int sex = Fun.Toint(Request.Form["sex"].ToString());
            string birthday = "";
            if (Request.Form["birthday"].ToString().Length > 2)
                birthday = Fun.haorep(Request.Form["birthday"].ToString());
            int industry = Fun.Toint(Request.Form["industry"].ToString());
            string post = Fun.haorep(Request.Form["post"].ToString());
            string degree = "";
            if (Request.Form["degree"] != null)
                degree = Fun.haorep(Request.Form["degree"].ToString());

          

            // Convert.ToUInt16 turns the checkbox into 1 or 0. UpdateDateClear runs before the
            // profile update, and the next call overwrites its result.
            int isclear = 0;
            isclear = Convert.ToUInt16(this.isclear.Checked);
            //是否套餐到期
            if (E_settingbll.Sitesetting.Isfee == 1 && isclear == 1)
            {
                result = userregbll.UpdateDateClear(userid);

            }

            // proid is always 0 here; the chosen area travels as sel.
            result = userregbll.Update(sel, userid, id, usernick, realname, proid, usersfz, contact, email, tel, fax, mobile, address, postcode, userqq, userweb, userlogo, birthday, sex, industry, post, degree);



            // No Response.End follows, so the page still renders after this script.
            Response.Write("<script>alert('用户修改成功！');this.location.href='Usermanage.aspx';</script>");
        }

        /// <summary>
        /// Returns Fun.Webdirectory, which Page_Load also hands to Upsmall1.
        /// </summary>
        protected string Webd()
        {
            return Fun.Webdirectory;
        }
    }
}
