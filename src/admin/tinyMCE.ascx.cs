/*
 * Wraps the txtContent text box. Text, TabIndex, Width and Height pass straight through to the
 * box, Haoid gives its client id for script to target, and Webd, Upfile and Updownfile expose
 * paths to the markup. On each load the box height comes from Heightpx, or 400 pixels when that is
 * unset or empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FeiShareLibrary;

namespace Obvavo.admin
{
    public partial class tinyMCE : System.Web.UI.UserControl
    {

        public string Text
        {
            get { return this.txtContent.Text; }
            set { this.txtContent.Text = value; }
        }
        public short TabIndex
        {
            get { return this.txtContent.TabIndex; }
            set { this.txtContent.TabIndex = value; }
        }
        public Unit Width
        {
            get { return this.txtContent.Width; }
            set { this.txtContent.Width = value; }
        }
        public Unit Height
        {
            get { return this.txtContent.Height; }
            set { this.txtContent.Height = value; }
        }
        public string Heightpx { get; set; }
        /// <summary>
        /// ClientID is the id the rendered box carries in the page, which is what client script
        /// needs to find it.
        /// </summary>
        public string Haoid
        {
            get { return this.txtContent.ClientID; }
        }
        protected string Webd
        {
            get
            {
                return Fun.Webdirectory;
            }

        }
        public string Upfile { get; set; }
        public string Updownfile { get; set; }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            int heightpx = 400;
            if (Heightpx != null && Heightpx != "")
            {
                heightpx = Fun.Toint(Heightpx);
            }
            // This runs after the host page's Page_Load, so it replaces any Height the page set.
            // For example, a Heightpx of "320" gives a 320-pixel box.
            this.txtContent.Height = heightpx;
        }
    }
}
