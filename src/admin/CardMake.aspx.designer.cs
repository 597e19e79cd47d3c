namespace Obvavo.admin
{
    public partial class CardMake
    {
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::System.Web.UI.WebControls.TextBox cardnum_txt;
        protected global::System.Web.UI.WebControls.Button make_key;
        protected global::System.Web.UI.WebControls.Literal make_msg;
        protected global::System.Web.UI.WebControls.TextBox cardfee_txt;
        protected global::System.Web.UI.WebControls.Literal fee_msg;
        protected global::System.Web.UI.WebControls.Literal orderid_txt;
        protected global::System.Web.UI.WebControls.Button Add;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
    }
}
