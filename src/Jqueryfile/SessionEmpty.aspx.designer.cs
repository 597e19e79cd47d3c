namespace Obvavo.Jqueryfile
{
    public partial class SessionEmpty
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
