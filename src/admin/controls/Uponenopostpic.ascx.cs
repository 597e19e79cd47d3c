using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>One file: a PDF when Ispdf is 1 (editors/uploadinc/Upallfiles.aspx), otherwise a picture scaled to Width (editors/uploadinc/Upzoompic.aspx).</summary>
    public class Uponenopostpic : UserControl
    {
        protected TextBox path;

        /// <summary>The site's web directory, which the upload address starts with.</summary>
        public string Webd { get; set; }

        /// <summary>The width a picture is scaled down to.</summary>
        public string Width { get; set; }

        /// <summary>"1": a PDF.</summary>
        public string Ispdf { get; set; }

        /// <summary>The file's path below the web directory.</summary>
        public string Picurl
        {
            get { return path.Text; }
            set { path.Text = value; }
        }
    }
}
