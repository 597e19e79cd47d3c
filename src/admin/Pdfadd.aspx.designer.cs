namespace Obvavo.admin
{

    public partial class Pdfadd
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;

        protected global::System.Web.UI.WebControls.TextBox pname_txt;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::Obvavo.admin.controls.Uponenopostpic pdfpath_txt;

        protected global::System.Web.UI.WebControls.Button Add;

        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
