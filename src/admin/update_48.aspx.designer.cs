namespace Obvavo.admin
{
    public partial class Update_48
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
