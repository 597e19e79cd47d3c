<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_news>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<ul class="titlelist">
<% foreach (Mvcmode.E_news n in Model) { %>
    <li><a href="<%= n.Link %>"><%= Html.Encode(n.Title) %></a></li>
<% } %>
</ul>
