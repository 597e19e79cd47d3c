using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>One picture chosen by path or uploaded.</summary>
    public class Uponenopostpic : System.Web.UI.UserControl
    {
        protected TextBox picurl_txt;
        protected FileUpload picurl_file;

        public string Webd { get; set; }

        public string Picurl
        {
            get
            {
                string saved = Uploaded.Save(picurl_file, "", true);
                if (saved != "") picurl_txt.Text = saved;
                return picurl_txt.Text.Trim();
            }
            set { picurl_txt.Text = value; }
        }
    }
}
