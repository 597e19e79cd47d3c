using System;

namespace Obvavo.admin
{
    /// <summary>
    /// This page adds a printed-edition article: Newsedit's form, empty, whose save adds the
    /// article (it has no id yet) on the chosen issue, pages and category and then does what an
    /// edit does.
    /// </summary>
    public class Newsadd : Newsedit
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack)
                return;
            Literal1.Text = "版面内容添加";
            pageshowmsg = "";
            edittime_txt.Text = DateTime.Now.ToString();
            iscmsfabu.Checked = true;
        }
    }
}
