namespace Obvavo.Jqueryfile
{
    public partial class GetServerInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
