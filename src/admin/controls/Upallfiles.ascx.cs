using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// A file of a given type (a video, an attachment): its address in a box, replaced by a file
    /// chosen beside it, saved as Upsmall saves its file.
    /// </summary>
    public class Upallfiles : System.Web.UI.UserControl
    {
        protected TextBox map_txt;
        protected FileUpload map_file;
        string saved;

        public string Webd { get; set; }
        public string Extname { get; set; }
        /// <summary>The id the page's scripts know this control by.</summary>
        public string Upid { get; set; }

        public string Map
        {
            get
            {
                if (saved == null) saved = Upsmall.Save(map_file.PostedFile, Extname);
                return saved != "" ? saved : map_txt.Text.Trim();
            }
            set { map_txt.Text = value; }
        }
    }
}
