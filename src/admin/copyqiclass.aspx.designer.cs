namespace Obvavo.admin
{
    public partial class Copyqiclass
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList forqiid_txt;
        protected global::System.Web.UI.WebControls.Button Startcopy;
        protected global::System.Web.UI.WebControls.HiddenField qiid_txt;
    }
}
