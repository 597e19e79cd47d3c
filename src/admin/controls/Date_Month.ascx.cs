/*
 * A user control that only carries a year and a month as integer properties backed by private
 * fields, both zero until set. Its load handler does nothing, so any use of these values lies with
 * the page hosting it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obvavo.admin.controls
{
    public class Date_Month : System.Web.UI.UserControl
    {
        //定义属性
        private int _year;
        private int _month;

        public int Year
        {
            get { return _year; }
            set { _year = value; }
        }

        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
