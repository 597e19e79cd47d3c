<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Mvcmode.Mvc_userreg>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<% Mvcmode.E_order order = ViewData["order"] as Mvcmode.E_order; %>
<h1>订单付款</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<% if (Model != null) { %><p>会员：<%= Html.Encode(Model.User.User_en) %> <%= Html.Encode(Model.Usernick) %></p><% } %>
<p>订单号：<%= Html.Encode(order.Ordernum) %> 金额：<%= order.Zonger %>元</p>
<p>微信支付：<input type="hidden" name="weixinpay" value="<%= Html.Encode(ViewData["weixinpay"]) %>" />请用微信扫码支付（本站未接入微信支付）。</p>
<form method="get" action="<%= ViewData["Webd"] %>jquery/cardpay">
<input type="hidden" name="orderid" value="<%= order.Id %>" />
<p>充值卡号：<input type="text" name="cardnum" /> <input type="submit" value="充值卡支付" /></p>
</form>
</body></html>
