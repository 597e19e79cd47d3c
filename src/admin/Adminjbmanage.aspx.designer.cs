namespace Obvavo.admin
{
    public partial class Adminjbmanage
    {
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Label Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Label1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Label2;
        protected global::System.Web.UI.WebControls.TextBox jbname_txt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CheckBox haosee_txt;
        protected global::System.Web.UI.WebControls.CheckBox haoadd_txt;
        protected global::System.Web.UI.WebControls.CheckBox haoedit_txt;
        protected global::System.Web.UI.WebControls.CheckBox haodel_txt;
        protected global::System.Web.UI.WebControls.CheckBox haomove_txt;
        protected global::System.Web.UI.WebControls.CheckBox adminsee_txt;
        protected global::System.Web.UI.WebControls.CheckBox adminadd_txt;
        protected global::System.Web.UI.WebControls.CheckBox adminedit_txt;
        protected global::System.Web.UI.WebControls.CheckBox admindel_txt;
        protected global::System.Web.UI.WebControls.CheckBox ismanage_txt;
        protected global::System.Web.UI.WebControls.CheckBox issafe_txt;
        protected global::System.Web.UI.WebControls.CheckBox islogsee_txt;
        protected global::System.Web.UI.WebControls.CheckBox islogdel_txt;
        protected global::System.Web.UI.WebControls.TreeView TreeView1;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.Button Edit;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
