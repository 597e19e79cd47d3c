namespace Obvavo.admin
{
    public partial class Cardmanage
    {
        protected global::System.Web.UI.WebControls.Button Search1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }
}
