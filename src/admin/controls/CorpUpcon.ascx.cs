using System;
using System.Web.UI.WebControls;

namespace Obvavo.admin.controls
{
    /// <summary>
    /// The pictures of an about section (mvc_corppic): an uploaded picture is stored at once as a
    /// row without a section; Picids is the comma list of the rows the page then gives the section.
    /// </summary>
    public class CorpUpcon : System.Web.UI.UserControl
    {
        protected HiddenField picids_txt;
        protected FileUpload pic_file;

        public string Webd { get; set; }

        public string Picids
        {
            get
            {
                string saved = Upsmall.Save(pic_file.PostedFile, "");
                if (saved != "")
                {
                    int id = new Mvcbll.Mvc_corppic().Insert(saved);
                    picids_txt.Value = picids_txt.Value == "" ? id.ToString() : picids_txt.Value + "," + id;
                }
                return picids_txt.Value;
            }
            set { picids_txt.Value = value; }
        }
    }
}
