namespace Obvavo.admin
{
    public partial class Tougaoedit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox title_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox contact_txt;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea content_txt;
        protected global::System.Web.UI.WebControls.Literal fordoc_show;
        protected global::System.Web.UI.WebControls.Literal fordoc_down;
        protected global::System.Web.UI.WebControls.TextBox tel_txt;
        protected global::System.Web.UI.WebControls.TextBox email_txt;
        protected global::System.Web.UI.WebControls.Literal addtime_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.HiddenField fordoc_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
