using System;

namespace Mvccom
{
    /// <summary>
    /// The page break of an article's text: the editors' own break tags are stored as PageBreak,
    /// and the article page shows the text split at it.
    /// </summary>
    public class ArticlePage
    {
        public string PageBreak { get { return "<!-- pagebreak -->"; } }

        /// <summary>The break as it stands between two paragraphs.</summary>
        public string PageBreak_Show { get { return "<p>" + PageBreak + "</p>"; } }

        /// <summary>The text with the editor's break tag turned into PageBreak.</summary>
        public string RepReplace(string content)
        {
            return (content ?? "").Replace("_tinymce_page_break_tag_", PageBreak);
        }

        /// <summary>The text's pages, split at the break (one page when it has none).</summary>
        public string[] Pages(string content)
        {
            return (content ?? "").Replace(PageBreak_Show, PageBreak).Split(new[] { PageBreak }, StringSplitOptions.None);
        }
    }
}
