namespace Obvavo.admin
{

    public partial class PdfText
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
