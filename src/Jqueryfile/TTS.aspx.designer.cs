namespace Obvavo.Jqueryfile
{
    public partial class TTS
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
