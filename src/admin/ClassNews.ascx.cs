/*
 * Supplies a category depth, and a path for the category set in Classid, to the control's markup.
 * The site setting Isintime picks the source: 1 selects Mvc_classbll and any other value selects
 * E_classbll. Page_Load fills Depth on every request, but Cpath reads Classid, so the host must
 * set Classid before the markup calls Cpath.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Obvavo.admin
{
    public partial class ClassNews : System.Web.UI.UserControl
    {
        private int _depth;

        private int _classid;

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public int Classid
        {
            get { return _classid; }
            set { _classid = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Mvcbll.E_settingbll.Sitesetting.Isintime == 1)
                _depth = Mvcbll.Mvc_classbll.Depth();
            else
                _depth = Mvcbll.E_classbll.Depth();
        }

        protected string Cpath()
        {
            if (Mvcbll.E_settingbll.Sitesetting.Isintime == 1)
                return Mvcbll.Mvc_classbll.Classpath(Classid);
            else
                return Mvcbll.E_classbll.Classpath(Classid);

        }
    }
}
