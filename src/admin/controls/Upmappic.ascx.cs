using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>A picture (an issue's or a page's) uploaded as it is, to editors/uploadinc/Upallfiles.aspx; the page may then have it scaled (Editionadd: jquery/MakePagemap).</summary>
    public class Upmappic : UserControl
    {
        protected TextBox path;

        /// <summary>The site's web directory, which the upload address starts with.</summary>
        public string Webd { get; set; }

        /// <summary>The width the page shows the picture at (its setting Pwidth).</summary>
        public string Width { get; set; }

        /// <summary>"many" for a spread.</summary>
        public string Pictype { get; set; }

        /// <summary>The picture's path below the web directory.</summary>
        public string Map
        {
            get { return path.Text; }
            set { path.Text = value; }
        }
    }
}
