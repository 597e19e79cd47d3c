<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% Html.RenderPartial("Page"); %>
<% if (ViewData["nowpagelink"] != null) { %><p><a href="<%= ViewData["nowpagelink"] %>">本版链接</a></p><% } %>
</asp:Content>
