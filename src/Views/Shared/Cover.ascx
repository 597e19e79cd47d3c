<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<%@ Import Namespace="Mvcbll" %>
<% E_eachqi q = (E_eachqi)ViewData["eachqi"]; string webd = (string)ViewData["Webd"]; %>
<div id="cover">
<h2><a href="<%= Linkeachqi.eachqi(q.Issuedate.ToString(), 0) %>"><%= E_eachqibll.eachqiname(q.Issuedate.ToString(), 0, 0) %></a> <%= q.Qiname %></h2>
<% if (!string.IsNullOrEmpty(q.Qipic)) { %><img src="<%= q.Qipic.StartsWith("http") ? q.Qipic : webd + q.Qipic %>" alt="<%= q.Qiname %>" /><% } %>
<h3>本期目录</h3>
<ul id="qiclass"><% foreach (E_qiclass c in (List<E_qiclass>)ViewData["qiclasslist"]) { %><li><%= string.IsNullOrEmpty(c.Referurl) ? c.Classname : "<a href=\"" + c.Referurl + "\">" + c.Classname + "</a>" %></li><% } %></ul>
<% List<E_eachedition> three = ViewData["three_editions"] as List<E_eachedition>; if (three != null) { %>
<h3>最近几期</h3>
<ul id="three"><% foreach (E_eachedition e in three) { %><li><a href="<%= e.Pagelink %>"><img src="<%= e.Pagepic.StartsWith("http") ? e.Pagepic : webd + e.Pagepic %>" alt="<%= e.Pagetitle %>" width="120" /><%= e.Pagetitle %></a></li><% } %></ul>
<% } %>
<h3>全部刊期</h3>
<ul id="allqi"><% foreach (E_eachqi i in (List<E_eachqi>)ViewData["allqi"]) { %><li><a href="<%= Linkeachqi.eachqi(i.Issuedate.ToString(), 0) %>"><%= E_eachqibll.eachqiname(i.Issuedate.ToString(), 0, 0) %></a></li><% } %></ul>
</div>
