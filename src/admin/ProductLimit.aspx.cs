/*
 * Admin page that reads the optional "from" query value, using an empty string when it is absent,
 * and shows the message Mvcbll.VersionLimit.LimitMsg returns for it in Literal1.
 */
using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin
{
    public class ProductLimit : System.Web.UI.Page
    {
        protected Literal Literal1;

        public Admin Master
        {
            get { return ((Admin)base.Master); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string from = "";
            if (Request.QueryString["from"] != null)
                from = Request.QueryString["from"].ToString();

            Literal1.Text = Mvcbll.VersionLimit.LimitMsg(from);
        }
    }
}
