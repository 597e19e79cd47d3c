namespace Obvavo.admin
{
    public partial class Termmanage
    {
        protected global::Obvavo.admin.controls.Date_Month Date_Month1;
        protected global::System.Web.UI.WebControls.Button Search1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }
}
