using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>An issue's PDF for download, uploaded to editors/uploadinc/Upallfiles.aspx.</summary>
    public class Upqipdf : UserControl
    {
        protected TextBox path;

        /// <summary>The site's web directory, which the upload address starts with.</summary>
        public string Webd { get; set; }

        /// <summary>The PDF's path below the web directory.</summary>
        public string Map
        {
            get { return path.Text; }
            set { path.Text = value; }
        }
    }
}
