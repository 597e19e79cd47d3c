using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mvcbll;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// The pictures of an article's text (mvc_infopic): the ids of those already uploaded, and a
    /// picture chosen to add, saved and recorded (not yet tied to an article) when the form is
    /// posted. The page ties the ids to its article.
    /// </summary>
    public class Upcon : System.Web.UI.UserControl
    {
        protected HiddenField picids_txt;
        protected FileUpload pic_file;
        protected TextBox picname_txt;
        string ids;

        public string Webd { get; set; }

        /// <summary>The picture ids, comma separated, with the one just uploaded last.</summary>
        public string Picids
        {
            get
            {
                if (ids == null)
                {
                    ids = picids_txt.Value.Trim(',');
                    string path = Upsmall.Save(pic_file.PostedFile, null);
                    if (path != "")
                    {
                        int id = Mvc_infopicbll.Insert(path, FeiShareLibrary.Fun.rep(picname_txt.Text));
                        ids = ids == "" ? id.ToString() : ids + "," + id;
                    }
                }
                return ids;
            }
            set { picids_txt.Value = value; }
        }
    }
}
