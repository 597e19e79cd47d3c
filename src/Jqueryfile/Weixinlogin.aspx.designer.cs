namespace Obvavo.Jqueryfile
{
    public partial class Weixinlogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
