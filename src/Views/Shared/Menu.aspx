<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_eachedition>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% E_eachedition ed = (E_eachedition)ViewData["edition"]; string ban = Convert.ToString(ViewData["E_type"]) == "0" ? "版" : "面"; %>
<h2><%= ViewData["eachqinname"] %> 版面概览</h2>
<div id="page"><% if (!ed.Pagemap.Contains("<img")) { %><img id="editionimg" src="<%= ed.Pagepic %>" alt="<%= ed.Pagetitle %>" /><% } %><%= ed.Pagemap %></div>
<% foreach (E_eachedition e in Model) { %>
<h3><a href="<%= e.Pagelink %>">第<%= e.Pagename %><%= ban %>：<%= e.Pagetitle %></a></h3>
<ul><% foreach (E_news n in Mvcbll.E_newsbll.Contentlist(e.Id, Convert.ToString(ViewData["issuedate"]))) { %><li><a href="<%= n.Link %>"><%= n.Title %></a></li><% } %></ul>
<% } %>
</asp:Content>
