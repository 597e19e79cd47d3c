<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Mvcmode.E_news>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<%@ Import Namespace="Mvcbll" %>
<%@ Import Namespace="Mvccom" %>
<% E_eachedition ed = (E_eachedition)ViewData["edition"];
   string ban = Convert.ToString(ViewData["E_type"]) == "0" ? "版" : "面";
   string[] pages = new ArticlePage().Pages(Model.Content);
   bool paged = E_settingbll.Sitesetting.Ispage == 1 && pages.Length > 1;
   int cur = FeiShareLibrary.Fun.Toint(Convert.ToString(ViewData["CurPage"]));
   if (cur < 1 || cur > pages.Length) cur = 1;
   string link = Linkeachqi.eachqi(Convert.ToString(ViewData["issuedate"]), 0) + "/" + ViewData["newsid"]; %>
<div id="article">
<p><%= ViewData["issueday"] %> <a href="<%= ViewData["nowpagelink"] %>">第<%= ed.Pagename %><%= ban %>：<%= ed.Pagetitle %></a></p>
<h3><%= Model.Jiantitle %></h3>
<h1><%= Model.Title %></h1>
<h2><%= Model.SubTitle %></h2>
<p><%= Model.Classname %> 作者：<%= Model.Author %> 记者：<%= Model.Reporter %></p>
<div id="content"><%= paged ? pages[cur - 1] : Model.Content %></div>
<% if (paged) { %><p id="pages"><% for (int i = 1; i <= pages.Length; i++) { if (i == cur) { %><strong><%= i %></strong> <% } else { %><a href="<%= link + (i == 1 ? "" : "_" + i) %>.html"><%= i %></a> <% } } %></p><% } %>
<% if (!string.IsNullOrEmpty(Model.Tvurl)) { %><p><a href="<%= Model.Tvurl %>">视频</a></p><% } %>
<p>编辑：<%= Model.Editer %> 审核：<%= Model.Auditor %></p>
<p>
<% if (!string.IsNullOrEmpty(Model.Prelink) && Model.Prelink != "no") { %>上一篇：<a href="<%= Model.Prelink %>"><%= Model.Pretitle %></a><% } %>
<% if (!string.IsNullOrEmpty(Model.Nextlink) && Model.Nextlink != "no") { %>下一篇：<a href="<%= Model.Nextlink %>"><%= Model.Nexttitle %></a><% } %>
</p>
</div>
<% if (E_settingbll.Sitesetting.Isping == 1) { %><iframe id="comment" src="<%= ViewData["Webd"] %>comment/pagecomment?qiid=<%= Model.Qiid %>&amp;editionid=<%= ed.Id %>&amp;newsid=<%= ViewData["newsid"] %>" width="100%" height="400"></iframe><% } %>
<div id="page">
<p><a href="<%= ViewData["Webd"] %>content/printimg?src=<%= HttpUtility.UrlEncode(ed.Pagepic) %>">打印本版</a></p>
<% if (!ed.Pagemap.Contains("<img")) { %><img id="editionimg" src="<%= ed.Pagepic %>" alt="<%= ed.Pagetitle %>" /><% } %>
<%= ed.Pagemap %>
</div>
<% List<E_eachedition> editions = ViewData["editionlist"] as List<E_eachedition>; if (editions != null) { %><ul id="editionlist">
<% foreach (E_eachedition e in editions) { %><li><a href="<%= e.Pagelink %>">第<%= e.Pagename %><%= ban %>：<%= e.Pagetitle %></a></li>
<% } %></ul><% } %>
<%= ViewData["updatehits"] %>
