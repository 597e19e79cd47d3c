<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_news>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= ViewData["Title"] %></title>
<meta name="keywords" content="<%= ViewData["Keywords"] %>" /><meta name="description" content="<%= ViewData["Description"] %>" /></head>
<body>
    <p><%= ViewData["path"] %>检索结果 <a href="<%= ViewData["Webd"] %>search/advanced">重新检索</a></p>
    <p>“<%= Html.Encode(ViewData["keyword"]) %>” 共找到 <%= ViewData["total"] %> 篇文章</p>
    <ul>
    <% foreach (Mvcmode.E_news n in Model) { %>
        <li><a href="<%= n.Link %>"><%= Html.Encode(n.Title) %></a></li>
    <% } %>
    </ul>
    <p class="pager"><%= ViewData["pagemsg"] %></p>
    <p><%= ViewData["footmenu"] %></p>
</body>
</html>
