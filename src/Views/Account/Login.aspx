<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>会员登录</h1>
<form method="post" action="<%= ViewData["Webd"] %>account/signin?fromurl=<%= HttpUtility.UrlEncode(ViewData["fromurl"].ToString()) %>">
<input type="hidden" name="host" value="<%= Html.Encode(ViewData["host"]) %>" />
<p>用户名：<input type="text" name="username" /></p>
<p>密码：<input type="password" name="userpass" /></p>
<p><input type="submit" value="登录" /> <a href="<%= ViewData["Webd"] %>account/reg?fromurl=<%= HttpUtility.UrlEncode(ViewData["fromurl"].ToString()) %>">注册</a></p>
</form>
<p>登录后返回：<a href="<%= Html.Encode(ViewData["fromurl"]) %>"><%= Html.Encode(ViewData["fromurl"]) %></a></p>
</body></html>
