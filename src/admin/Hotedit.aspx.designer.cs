namespace Obvavo.admin
{
    public partial class Hotedit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.Literal pagetitle_txt;
        protected global::System.Web.UI.WebControls.Literal editionname_txt;
        protected global::System.Web.UI.WebControls.Literal numberid_txt;
        protected tinyMCE_imgmap content_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
