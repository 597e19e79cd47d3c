<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_eachedition>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= ViewData["Title"] %></title>
<meta name="keywords" content="<%= ViewData["Keywords"] %>" /><meta name="description" content="<%= ViewData["Description"] %>" /></head>
<body>
    <p><%= ViewData["path"] %>版面检索结果 <a href="<%= ViewData["Webd"] %>pagesearch/advanced">重新检索</a></p>
    <p>“<%= Html.Encode(ViewData["keyword"]) %>” 共找到 <%= ViewData["total"] %> 个版面</p>
    <ul>
    <% foreach (Mvcmode.E_eachedition e in Model) { %>
        <li><a href="<%= e.Pagelink %>">第<%= e.Pagename %>版：<%= Html.Encode(e.Pagetitle) %></a></li>
    <% } %>
    </ul>
    <p class="pager"><%= ViewData["pagemsg"] %></p>
    <p><%= ViewData["footmenu"] %></p>
</body>
</html>
