<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<% Mvcmode.E_package package = ViewData["package"] as Mvcmode.E_package; Mvcmode.E_order order = ViewData["order"] as Mvcmode.E_order; %>
<h1>订单已生成</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<p>订单号：<span id="ordernum"><%= Html.Encode(ViewData["ordernum"]) %></span></p>
<p>套餐：<%= package.Pname %> 金额：<%= package.Pfee %>元</p>
<% if (order != null) { %>
<form method="post" action="<%= ViewData["Webd"] %>account/pay">
<input type="hidden" name="productid" value="<%= package.Id %>" /><input type="hidden" name="ordernum" value="<%= Html.Encode(order.Ordernum) %>" />
<p><label><input type="radio" name="moneypay" value="alipay" checked="checked" /> 支付宝</label> <label><input type="radio" name="moneypay" value="netpay" /> 网银在线</label> <label><input type="radio" name="moneypay" value="tenpay" /> 财付通</label></p>
<p><input type="submit" value="去支付" /></p>
</form>
<form method="get" action="<%= ViewData["Webd"] %>jquery/cardpay">
<input type="hidden" name="orderid" value="<%= order.Id %>" />
<p>充值卡号：<input type="text" name="cardnum" /> <input type="submit" value="充值卡支付" /></p>
</form>
<p><a href="<%= ViewData["Webd"] %>account/mypayment?orderid=<%= order.Id %>">微信支付</a></p>
<% } %>
</body></html>
