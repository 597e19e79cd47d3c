namespace Obvavo.admin
{
    public partial class tinyMCE
    {
        protected global::System.Web.UI.WebControls.TextBox txtContent;
    }
}
