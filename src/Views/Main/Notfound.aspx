<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<p>找不到您要访问的页面。<a href="<%= ViewData["Webd"] %>">返回首页</a></p>
</asp:Content>
