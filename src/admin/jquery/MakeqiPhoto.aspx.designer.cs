namespace Obvavo.admin.jquery
{
    public partial class MakeqiPhoto
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
