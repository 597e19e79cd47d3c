namespace Obvavo.admin
{
    public partial class Databak
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.Literal Literal2;
        protected global::System.Web.UI.WebControls.CheckBox isdate_txt;
        protected global::System.Web.UI.WebControls.Button Add;
    }
}
