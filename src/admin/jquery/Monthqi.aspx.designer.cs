namespace Obvavo.admin.jquery
{
    public partial class Monthqi
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
