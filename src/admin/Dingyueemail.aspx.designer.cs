namespace Obvavo.admin
{
    public partial class Dingyueemail
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox toemail_txt;
        protected global::System.Web.UI.WebControls.TextBox title_txt;
        protected global::System.Web.UI.WebControls.TextBox fromemail_txt;
        protected global::System.Web.UI.WebControls.TextBox fromchen_txt;
        protected tinyMCE bodystr_txt;
        protected global::Obvavo.admin.controls.Upallfiles addfile_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.HiddenField smtpemail_txt;
        protected global::System.Web.UI.WebControls.HiddenField smtppass_txt;
        protected global::System.Web.UI.WebControls.HiddenField smtpserver_txt;
        protected global::System.Web.UI.WebControls.Button Save;
        protected global::System.Web.UI.WebControls.Button SaveandSend;
        protected global::System.Web.UI.WebControls.Button Sendto;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
