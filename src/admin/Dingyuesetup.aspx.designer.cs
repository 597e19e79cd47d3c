namespace Obvavo.admin
{
    public partial class Dingyuesetup
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox smtpemail_txt;
        protected global::System.Web.UI.WebControls.TextBox smtpchen_txt;
        protected global::System.Web.UI.WebControls.TextBox smtppass_txt;
        protected global::System.Web.UI.WebControls.TextBox smtpserver_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
