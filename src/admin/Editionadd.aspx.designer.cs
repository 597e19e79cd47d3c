namespace Obvavo.admin
{
    public partial class Editionadd
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::Obvavo.admin.controls.Date_Qi Date_Qi1;
        protected global::Obvavo.admin.controls.Pageclass Pageclass1;
        protected global::System.Web.UI.WebControls.TextBox numberid_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected global::System.Web.UI.WebControls.TextBox pagetitle_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.CheckBox ismany_txt;
        protected global::Obvavo.admin.controls.Upmappic Upmappic1;
        protected global::Obvavo.admin.controls.Upzoompic Upzoompic1;
        protected global::Obvavo.admin.controls.Uponenopostpic Uponenopostpic1;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
