namespace Obvavo.Jqueryfile
{
    public partial class List_editor
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
