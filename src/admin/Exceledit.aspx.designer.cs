namespace Obvavo.admin
{
    public partial class Exceledit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox excelname_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox tablename_txt;
        protected global::System.Web.UI.WebControls.TextBox filedir_txt;
        protected global::Obvavo.admin.controls.Upsmall Upsmall1;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField isdata_txt;
        protected global::System.Web.UI.WebControls.HiddenField isimport_txt;
        protected global::System.Web.UI.WebControls.HiddenField exceltype_txt;
        protected global::System.Web.UI.WebControls.HiddenField exceleg_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
