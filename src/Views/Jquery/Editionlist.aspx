<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_eachedition>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<ul class="editionlist">
<% foreach (Mvcmode.E_eachedition e in Model) { %>
    <li><a href="<%= e.Pagelink %>">第<%= e.Pagename %>版：<%= Html.Encode(e.Pagetitle) %></a></li>
<% } %>
</ul>
