namespace Obvavo.admin
{
    public partial class Useredit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox user_en_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox user_pwd_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        protected global::System.Web.UI.WebControls.CustomValidator CustomValidator2;
        protected global::System.Web.UI.WebControls.TextBox user_pwdI_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
        protected global::System.Web.UI.WebControls.CustomValidator Customvalidator4;
        protected global::System.Web.UI.WebControls.TextBox user_que_txt;
        protected global::System.Web.UI.WebControls.TextBox user_ans_txt;
        protected global::System.Web.UI.WebControls.DropDownList jbid_txt;
        protected global::System.Web.UI.WebControls.DropDownList user_state_txt;
        protected global::System.Web.UI.WebControls.TextBox usernick_txt;
        protected global::System.Web.UI.WebControls.TextBox realname_txt;
        protected global::Obvavo.admin.controls.Areaclass Areaclass1;
        protected global::System.Web.UI.WebControls.TextBox usersfz_txt;
        protected global::System.Web.UI.WebControls.TextBox contact_txt;
        protected global::System.Web.UI.WebControls.TextBox email_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox tel_txt;
        protected global::System.Web.UI.WebControls.TextBox fax_txt;
        protected global::System.Web.UI.WebControls.TextBox mobile_txt;
        protected global::System.Web.UI.WebControls.TextBox address_txt;
        protected global::System.Web.UI.WebControls.TextBox postcode_txt;
        protected global::System.Web.UI.WebControls.TextBox userqq_txt;
        protected global::System.Web.UI.WebControls.TextBox userweb_txt;
        protected global::System.Web.UI.WebControls.CheckBox isclear;
        protected global::Obvavo.admin.controls.Upsmall Upsmall1;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField userid_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
