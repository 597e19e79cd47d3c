namespace Obvavo.admin
{
    public partial class Dingyuemanage
    {
        protected global::System.Web.UI.WebControls.Button Search1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Literal noms;
        protected global::System.Web.UI.WebControls.Button addsend;
        protected global::System.Web.UI.WebControls.Button delsend;
        protected global::System.Web.UI.WebControls.Button Sendtoemail;
        protected global::System.Web.UI.WebControls.Button Allemail;
        protected global::System.Web.UI.WebControls.Button reset;
        protected global::System.Web.UI.WebControls.Literal Message;
        protected global::System.Web.UI.WebControls.TextBox gopage;
        protected global::System.Web.UI.WebControls.Button Submithao;
    }
}
