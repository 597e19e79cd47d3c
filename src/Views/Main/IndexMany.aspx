<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage<Mvcmode.Mvc_seo>" %>
<asp:Content ContentPlaceHolderID="head" runat="server">
<title><%= Model.Title %></title>
<meta name="keywords" content="<%= Model.Keywords %>" />
<meta name="description" content="<%= Model.Description %>" />
</asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% Html.RenderPartial("Page"); %>
</asp:Content>
