<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<% Mvcmode.E_package package = ViewData["package"] as Mvcmode.E_package; Mvcmode.E_order order = ViewData["order"] as Mvcmode.E_order; %>
<h1>确认订单</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<p>套餐：<%= package.Pname %> 价格：<%= package.Pfee %>元</p>
<p><%= package.Pdes %></p>
<p>阅读期限：<%= package.Startdate %> 至 <%= package.Enddate %></p>
<form method="post" action="<%= ViewData["Webd"] %>account/ordersave">
<input type="hidden" name="productid" value="<%= package.Id %>" />
<p><input type="submit" value="提交订单" /></p>
</form>
</body></html>
