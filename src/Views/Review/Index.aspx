<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.E_eachqi>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Mvcmode" %>
<%@ Import Namespace="Mvcbll" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>出版刊期</h2>
<form action="<%= ViewData["Webd"] %>review" method="get"><input type="text" name="y" value="<%= (int)ViewData["year"] > 0 ? ViewData["year"] : "" %>" /> <input type="submit" value="按年份查看" /></form>
<ul id="qilist">
<% foreach (E_eachqi q in Model) { %><li><a href="<%= Linkeachqi.eachqi(q.Issuedate.ToString(), 0) %>"><%= E_eachqibll.eachqiname(q.Issuedate.ToString(), 0, 0) %></a> <%= q.Qiname %></li>
<% } %>
</ul>
<p><%= ViewData["pagemsg"] %></p>
</asp:Content>
