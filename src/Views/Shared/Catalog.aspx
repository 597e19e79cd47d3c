<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_news>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2><%= ViewData["classname"] %></h2>
<ul id="classlist"><%= ViewData["classlist"] %></ul>
<ul id="newslist">
<% foreach (E_news n in Model) { %><li><a href="<%= n.Link %>"><%= n.Title %></a></li>
<% } %>
</ul>
<p><%= ViewData["pagemsg"] %></p>
</asp:Content>
