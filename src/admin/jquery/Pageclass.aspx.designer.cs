namespace Obvavo.admin.jquery
{
    public partial class Pageclass
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
