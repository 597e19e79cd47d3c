using System;
using System.Text;

namespace Mvccom
{
    /// <summary>The pager of the management lists.</summary>
    public class Showpage
    {
        /// <summary>
        /// Links to the first, previous, next and last pages and the numbered pages around the
        /// current one: pagename?pg=N&amp;tl=total, followed by the extra query (already
        /// escaped, without its leading separator).
        /// </summary>
        public string morepages(string pagename, int pagecount, int total, int page, int pagesize, string extra)
        {
            if (pagecount < 1) pagecount = 1;
            if (page < 1) page = 1;
            if (page > pagecount) page = pagecount;
            string q = pagename + "?tl=" + total + (string.IsNullOrEmpty(extra) ? "" : "&amp;" + extra) + "&amp;pg=";
            StringBuilder s = new StringBuilder();
            s.Append("<span>共" + total + "条 每页" + pagesize + "条 第" + page + "/" + pagecount + "页</span> ");
            s.Append(page > 1 ? "<a href=\"" + q + "1\">首页</a> <a href=\"" + q + (page - 1) + "\">上一页</a> " : "首页 上一页 ");
            for (int i = Math.Max(1, page - 4); i <= Math.Min(pagecount, page + 4); i++)
                s.Append(i == page ? "<strong>" + i + "</strong> " : "<a href=\"" + q + i + "\">" + i + "</a> ");
            s.Append(page < pagecount ? "<a href=\"" + q + (page + 1) + "\">下一页</a> <a href=\"" + q + pagecount + "\">尾页</a>" : "下一页 尾页");
            return s.ToString();
        }
    }
}
