namespace Obvavo.Jqueryfile
{
    public partial class GetFileSize
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
