namespace Obvavo.admin
{
    public partial class Citymanage
    {
        protected global::System.Web.UI.WebControls.Literal menuli;
        protected global::System.Web.UI.WebControls.Button update_bu;
    }
}
