using System;
using System.Text.RegularExpressions;

namespace Mvccom
{
    /// <summary>
    /// Page breaks inside an article's text. The text keeps PageBreak (TinyMCE's own break, inside
    /// a paragraph) or PageBreak_Show (between paragraphs); the editors show their own placeholders
    /// instead, and the article page shows the text split at the break.
    /// </summary>
    public class ArticlePage
    {
        public string PageBreak { get { return "<!-- pagebreak -->"; } }

        /// <summary>The break as it stands between two paragraphs.</summary>
        public string PageBreak_Show { get { return "<p>" + PageBreak + "</p>"; } }

        /// <summary>The editors' page-break placeholders turned back into PageBreak.</summary>
        public string RepReplace(string content)
        {
            if (content == null) return "";
            return Regex.Replace(content, "_tinymce_page_break_tag_|_baidu_page_break_tag_", PageBreak);
        }

        /// <summary>The text's pages, split at the break (one page when it has none).</summary>
        public string[] Pages(string content)
        {
            return (content ?? "").Replace(PageBreak_Show, PageBreak).Split(new[] { PageBreak }, StringSplitOptions.None);
        }
    }
}
