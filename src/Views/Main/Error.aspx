<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<p>网站出现错误，请稍后再试。<a href="<%= ViewData["Webd"] %>">返回首页</a></p>
</asp:Content>
