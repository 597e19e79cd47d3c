namespace Obvavo.admin
{
    public partial class Msgreply
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.Literal contact_txt;
        protected global::System.Web.UI.WebControls.Literal email_txt;
        protected global::System.Web.UI.WebControls.Literal cityname_txt;
        protected global::System.Web.UI.WebControls.Literal company_txt;
        protected global::System.Web.UI.WebControls.Literal companyurl_txt;
        protected global::System.Web.UI.WebControls.Literal tel_txt;
        protected global::System.Web.UI.WebControls.Literal des_txt;
        protected global::System.Web.UI.WebControls.Literal fromtxt_txt;
        protected global::System.Web.UI.WebControls.Literal contact2_txt;
        protected global::System.Web.UI.WebControls.TextBox reply_txt;
        protected global::System.Web.UI.WebControls.CheckBox isreply_txt;
        protected global::System.Web.UI.WebControls.CheckBox isshow_txt;
        protected global::System.Web.UI.WebControls.HiddenField isreply_msg;
        protected global::System.Web.UI.WebControls.HiddenField id_txt;
        protected global::System.Web.UI.WebControls.Button Add;
    }
}
