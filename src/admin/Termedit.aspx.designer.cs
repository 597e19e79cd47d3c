namespace Obvavo.admin
{
    public partial class Termedit
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox startdate_txt;
        protected global::System.Web.UI.WebControls.TextBox enddate_txt;
        protected global::System.Web.UI.WebControls.TextBox totalqi_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CompareValidator comparevalidator2;
        protected global::System.Web.UI.WebControls.TextBox y_qi_txt;
        protected global::Obvavo.admin.controls.Yearselect year_txt;
        protected global::Obvavo.admin.controls.Monthselect month_txt;
        protected global::Obvavo.admin.controls.Dayselect day_txt;
        protected global::System.Web.UI.WebControls.Literal Literal2;
        protected global::System.Web.UI.WebControls.CheckBox isshow_txt;
        protected global::System.Web.UI.WebControls.TextBox qiname_txt;
        protected global::Obvavo.admin.controls.Upmappic Upmappic1;
        protected global::System.Web.UI.WebControls.TextBox qilink_txt;
        protected global::System.Web.UI.WebControls.HiddenField downpic_txt;
        protected global::Obvavo.admin.controls.Upqipdf downpdf_txt;
        protected global::System.Web.UI.WebControls.HiddenField action_txt;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.HiddenField fromrefer;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
