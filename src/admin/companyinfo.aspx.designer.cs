namespace Obvavo.admin
{
    public partial class Companyinfo
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox companyname_txt;
        protected global::System.Web.UI.WebControls.TextBox simname_txt;
        protected global::System.Web.UI.WebControls.TextBox address_txt;
        protected global::System.Web.UI.WebControls.TextBox postcode_txt;
        protected global::System.Web.UI.WebControls.TextBox tel_txt;
        protected global::System.Web.UI.WebControls.TextBox fax_txt;
        protected global::System.Web.UI.WebControls.TextBox email_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
