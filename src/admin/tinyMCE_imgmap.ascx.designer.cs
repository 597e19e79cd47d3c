namespace Obvavo.admin
{
    public partial class tinyMCE_imgmap
    {
        protected global::System.Web.UI.WebControls.TextBox txtContent;
    }
}
