<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title>
<script type="text/javascript" src="<%= ViewData["Webd"] %>js/reader.js"></script></head>
<body>
<h1>我的订单</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<p>共<%= ViewData["total"] %>个订单</p>
<table border="1"><tr><th>订单号</th><th>套餐</th><th>金额</th><th>下单时间</th><th>状态</th><th>发票</th></tr>
<% foreach (Mvcmode.E_order o in (System.Collections.Generic.List<Mvcmode.E_order>)ViewData["orderlist"]) { %>
<tr class="order"><td><%= Html.Encode(o.Ordernum) %></td><td><%= Mvcbll.E_packagebll.Getpackage(o.Packageid).Pname %></td><td><%= o.Zonger %></td><td><%= o.Addtime %></td>
<% bool paid = o.Status == 1 || o.Status == 3; %><td><%= paid ? "已付款" : "未付款" %><% if (!paid) { %> <a href="<%= ViewData["Webd"] %>account/mypayment?orderid=<%= o.Id %>">付款</a><% } %>
<% if (!paid) { %><form method="post" action="<%= ViewData["Webd"] %>account/pay"><input type="hidden" name="productid" value="<%= o.Packageid %>" /><input type="hidden" name="ordernum" value="<%= Html.Encode(o.Ordernum) %>" /><input type="hidden" name="moneypay" value="alipay" /><input type="submit" value="支付宝付款" /></form><% } %>
<form method="post" action="<%= ViewData["Webd"] %>account/orderdel"><input type="hidden" name="id" value="<%= o.Id %>" /><input type="submit" value="删除" /></form></td>
<td><%= o.Isfapiao == 1 ? "已申请" : "" %>
<% if (o.Isfapiao == 1) { %><form method="post" action="<%= ViewData["Webd"] %>account/showfapiao"><input type="hidden" name="orderid" value="<%= o.Id %>" /><input type="submit" value="查看发票" /></form><% } %>
<form method="post" action="<%= ViewData["Webd"] %>account/fapiaosave" onsubmit="return postencoded(this)"><input type="hidden" name="orderid" value="<%= o.Id %>" />
单位：<input type="text" name="companyname" /> 税号：<input type="text" name="shuihao" /> 联系人：<input type="text" name="contact" /> 地址：<input type="text" name="address" /> 电话：<input type="text" name="mobile" /> 备注：<input type="text" name="remark" /> <input type="submit" value="申请发票" /></form></td></tr>
<% } %>
</table>
<p><%= ViewData["pagemsg"] %></p>
<p><a href="<%= Html.Encode(ViewData["fromurl"]) %>">返回</a></p>
</body></html>
