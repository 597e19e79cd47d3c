<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>订阅套餐</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<% System.Collections.Generic.List<Mvcmode.E_package> mine = ViewData["packagelist"] as System.Collections.Generic.List<Mvcmode.E_package>; if (mine != null) { %>
<h2>我的套餐</h2>
<% foreach (Mvcmode.E_package k in mine) { %><p class="mypackage"><%= k.Pname %>：<%= Html.Encode(FeiShareLibrary.Packagecookie.Getcookie("starttime", false)) %> 至 <%= Html.Encode(FeiShareLibrary.Packagecookie.Getcookie("endtime", false)) %></p><% } %>
<% } %>
<h2>选择套餐</h2>
<form method="post" action="<%= ViewData["Webd"] %>account/orderinfo">
<% foreach (Mvcmode.E_package k in Mvcbll.E_packagebll.GetPackageList("")) { %>
<p><label><input type="radio" name="productid" value="<%= k.Id %>"<%= ViewData["productid"].ToString() == k.Id.ToString() ? " checked=\"checked\"" : "" %> /> <%= k.Pname %> <%= k.Pfee %>元 <%= k.Pdes %></label></p>
<% } %>
<p><input type="submit" value="下一步" /></p>
</form>
</body></html>
