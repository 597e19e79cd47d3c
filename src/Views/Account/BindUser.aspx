<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>绑定原有帐号</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<form method="post" action="<%= ViewData["Webd"] %>account/bindusersave">
<p>原用户名：<input type="text" name="username" /></p>
<p>原密码：<input type="password" name="pass1" /></p>
<p>确认密码：<input type="password" name="pass2" /></p>
<p><input type="submit" value="绑定" /></p>
</form>
</body></html>
