<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<% E_eachedition ed = (E_eachedition)ViewData["edition"]; string ban = Convert.ToString(ViewData["E_type"]) == "0" ? "版" : "面"; %>
<div id="page">
<h2>第<%= ed.Pagename %><%= ban %>：<%= ed.Pagetitle %></h2>
<p>
<a href="<%= ViewData["Webd"] %>content/printimg?src=<%= HttpUtility.UrlEncode(ed.Pagepic) %>">打印</a>
<% if (ed.Prelink != "no") { %><a href="<%= ed.Prelink %>">上一<%= ban %></a><% } %>
<% if (ed.Nextlink != "no") { %><a href="<%= ed.Nextlink %>">下一<%= ban %></a><% } %>
<% if (ed.Pagepdf != null && !ed.Pagepdf.EndsWith("/")) { %><a href="<%= ed.Pagepdf %>">PDF</a><% } %>
</p>
<% if (!ed.Pagemap.Contains("<img")) { %><img id="editionimg" src="<%= ed.Pagepic %>" alt="<%= ed.Pagetitle %>" /><% } %>
<%= ed.Pagemap %>
</div>
<div id="newslist">
<h3>本<%= ban %>文章</h3>
<ul>
<% foreach (E_news n in (List<E_news>)ViewData["newslist"]) { %><li><a href="<%= n.Link %>"><%= n.Title %></a></li>
<% } %>
</ul>
</div>
<div id="editionlist">
<h3>版面导航</h3>
<ul>
<% foreach (E_eachedition e in (List<E_eachedition>)ViewData["editionlist"]) { %><li<%= e.Id == ed.Id ? " class=\"current\"" : "" %>><a href="<%= e.Pagelink %>">第<%= e.Pagename %><%= ban %>：<%= e.Pagetitle %></a></li>
<% } %>
</ul>
</div>
