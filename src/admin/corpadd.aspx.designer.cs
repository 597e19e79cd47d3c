namespace Obvavo.admin
{
    public partial class Corpadd
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.DropDownList parentid_txt;
        protected global::System.Web.UI.WebControls.Literal show_txt;
        protected global::System.Web.UI.WebControls.TextBox classname_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox classen_txt;
        protected global::System.Web.UI.WebControls.TextBox classkey_txt;
        protected global::System.Web.UI.WebControls.TextBox classdes_txt;
        protected global::Obvavo.admin.tinyMCE content_txt;
        protected global::Obvavo.admin.controls.CorpUpcon Up1;
        protected global::System.Web.UI.WebControls.CheckBox isrefer_txt;
        protected global::System.Web.UI.HtmlControls.HtmlInputText referurl_txt;
        protected global::Obvavo.admin.controls.Upmappic Upmappic1;
        protected global::Obvavo.admin.controls.Uponenopostpic Uponepic1;
        protected global::System.Web.UI.WebControls.TextBox sortid_txt;
        protected global::System.Web.UI.WebControls.HiddenField depth_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.Button Edit;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
