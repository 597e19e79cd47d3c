<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_eachqi>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<%@ Import Namespace="Mvcbll" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% string webd = (string)ViewData["Webd"]; %>
<div id="paper"><% foreach (E_eachedition e in (List<E_eachedition>)ViewData["editionlist"]) { %><a href="<%= e.Pagelink %>"><img src="<%= e.Pagepic.StartsWith("http") ? e.Pagepic : webd + e.Pagepic %>" alt="<%= e.Pagetitle %>" width="200" /></a><% } %></div>
<ul id="qilist">
<% foreach (E_eachqi q in Model) { %><li><a href="<%= Linkeachqi.eachqi(q.Issuedate.ToString(), 0) %>"><%= E_eachqibll.eachqiname(q.Issuedate.ToString(), 0, 0) %></a></li>
<% } %>
</ul>
</asp:Content>
