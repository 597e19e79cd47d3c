namespace Obvavo.admin
{

    public partial class Pageclassmanage
    {
        protected global::System.Web.UI.WebControls.Literal menuli;
    }
}
