<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>注册条款</h1>
<p>注册即表示同意本站的服务条款。</p>
<p><a href="<%= ViewData["Webd"] %>account/reg?fromurl=<%= HttpUtility.UrlEncode(ViewData["fromurl"].ToString()) %>">同意并注册</a></p>
</body></html>
