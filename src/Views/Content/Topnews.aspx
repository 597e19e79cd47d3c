<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="Mvcmode" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% E_eachqi q = (E_eachqi)ViewData["eachqi"]; %>
<h2><%= Mvcbll.E_eachqibll.eachqiname(q.Issuedate.ToString(), 0, 0) %> 新闻排行</h2>
<ol id="topnews">
<% foreach (E_news n in Mvcbll.E_newsbll.Hitslist(q.Id, 20)) { %><li><a href="<%= n.Link %>"><%= n.Title %></a> (<%= n.Hits %>)</li>
<% } %>
</ol>
</asp:Content>
