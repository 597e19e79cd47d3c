<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<p><a href="<%= ViewData["Webd"] %>"><%= Html.Encode(ViewData["Sitename"]) %></a> <%= ViewData["path"] %> <%= ViewData["today"] %></p>
<%= ViewData["topmenu"] %>
<div id="corpleft"><%= ViewData["corpleft"] %></div>
<h1><%= Html.Encode(ViewData["classname"]) %></h1>
<div id="content"><%= ViewData["content"] %></div>
<% Mvcmode.Mvc_companyinfo c = ViewData["mvc_companyinfo"] as Mvcmode.Mvc_companyinfo; if (c != null) { %>
<p><%= Html.Encode(c.Companyname) %> <%= Html.Encode(c.Address) %> <%= Html.Encode(c.Tel) %> <%= Html.Encode(c.Email) %></p>
<% } %>
<p><%= ViewData["footmenu"] %></p>
<p><%= ViewData["powerby"] %></p>
</body></html>
