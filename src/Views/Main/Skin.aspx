<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<p>风格已由 <%= Html.Encode(ViewData["origskin"]) %> 切换为 <%= Html.Encode(ViewData["newskin"]) %>。<a href="<%= Html.Encode(ViewData["fromurl"]) %>">返回</a></p>
</asp:Content>
