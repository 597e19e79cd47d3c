namespace Obvavo.admin.jquery
{
    public partial class NewsDel
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
