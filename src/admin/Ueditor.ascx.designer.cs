namespace Obvavo.admin
{
    public partial class Ueditor
    {
        protected global::System.Web.UI.WebControls.HiddenField editorname;
    }
}
