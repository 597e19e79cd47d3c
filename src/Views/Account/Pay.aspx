<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<% Mvcmode.E_package package = ViewData["package"] as Mvcmode.E_package; Mvcmode.E_order order = ViewData["order"] as Mvcmode.E_order; %>
<h1>支付</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<p>订单号：<%= Html.Encode(order.Ordernum) %> 套餐：<%= package.Pname %> 金额：<%= order.Zonger %>元 支付方式：<%= Html.Encode(ViewData["moneypay"]) %></p>
<form method="post" action="<%= ViewData["Webd"] %>account/paysave">
<input type="hidden" name="productid" value="<%= package.Id %>" /><input type="hidden" name="ordernum" value="<%= Html.Encode(order.Ordernum) %>" /><input type="hidden" name="moneypay" value="<%= Html.Encode(ViewData["moneypay"]) %>" />
<p><input type="submit" value="确认支付" /></p>
</form>
</body></html>
