<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<% Mvcmode.E_package package = ViewData["package"] as Mvcmode.E_package; %>
<h1>订单支付结果</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<p>订单号：<%= Html.Encode(ViewData["ordernum"]) %> 套餐：<%= package.Pname %></p>
<p><a href="<%= ViewData["Webd"] %>account/myorder">查看我的订单</a></p>
</body></html>
