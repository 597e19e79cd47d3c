<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% string user = FeiShareLibrary.Usercookie.Getcookie("user_en", true); %>
<div class="userinfo">
<% if (user != "") { %>
<p>欢迎您，<%= Html.Encode(FeiShareLibrary.Usercookie.Getcookie("usernick", false) != "" ? FeiShareLibrary.Usercookie.Getcookie("usernick", false) : user) %>！
<a href="<%= ViewData["Webd"] %>account/mypackage">会员中心</a> <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<% } else { %>
<form method="post" action="<%= ViewData["Webd"] %>account/signin"><input type="hidden" name="host" value="<%= Html.Encode(ViewData["host"]) %>" />
用户名：<input type="text" name="username" /> 密码：<input type="password" name="userpass" /> <input type="submit" value="登录" /> <a href="<%= ViewData["Webd"] %>account/reg">注册</a></form>
<% } %>
</div>
