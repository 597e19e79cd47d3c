<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= ViewData["Title"] %></title></head>
<body onload="window.print()">
<img src="<%= ViewData["printimg"] %>" alt="" />
</body>
</html>
