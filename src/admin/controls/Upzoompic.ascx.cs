using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>A small picture, scaled to Width on upload by editors/uploadinc/Upzoompic.aspx.</summary>
    public class Upzoompic : UserControl
    {
        protected TextBox path;

        /// <summary>The site's web directory, which the upload address starts with.</summary>
        public string Webd { get; set; }

        /// <summary>The width the picture is scaled down to.</summary>
        public string Width { get; set; }

        /// <summary>The picture's path below the web directory.</summary>
        public string Map
        {
            get { return path.Text; }
            set { path.Text = value; }
        }
    }
}
