using System;
using System.Text.RegularExpressions;

namespace Mvccom
{
    /// <summary>
    /// Page breaks inside an article's text. The text keeps PageBreak (inside a paragraph) or
    /// PageBreak_Show (between paragraphs); the editors show their own placeholders instead.
    /// </summary>
    public class ArticlePage
    {
        public string PageBreak { get { return "<!--pagebreak-->"; } }

        public string PageBreak_Show { get { return "<div class=\"pagebreak\"><!--pagebreak--></div>"; } }

        /// <summary>The editors' page-break placeholders turned back into PageBreak.</summary>
        public string RepReplace(string content)
        {
            if (content == null) return "";
            return Regex.Replace(content, "_tinymce_page_break_tag_|_baidu_page_break_tag_", PageBreak);
        }
    }
}
