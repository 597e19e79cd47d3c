<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_class>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>专题推荐</h2>
<ul id="topic">
<% foreach (E_class c in Model) { %><li><a href="<%= Mvcbll.Linkclass.list(c.Classen, c.Id) %>"><%= c.Classname %></a></li>
<% } %>
</ul>
</asp:Content>
