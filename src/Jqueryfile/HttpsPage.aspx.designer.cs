namespace Obvavo.Jqueryfile
{
    public partial class HttpsPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
