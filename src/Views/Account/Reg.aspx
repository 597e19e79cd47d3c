<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>会员注册</h1>
<p><a href="<%= ViewData["Webd"] %>account/regitems?fromurl=<%= HttpUtility.UrlEncode(ViewData["fromurl"].ToString()) %>">注册条款</a></p>
<form method="post" action="<%= ViewData["Webd"] %>account/regsave">
<p>用户名：<input type="text" name="username" />（4-20位字母、数字或下划线）</p>
<p>密码：<input type="password" name="password" /></p>
<p>Email：<input type="text" name="email" /></p>
<p>昵称：<input type="text" name="usernick" /> 姓名：<input type="text" name="realname" /></p>
<p>性别：<select name="sex"><option value="1">男</option><option value="0">女</option></select> 出生日期：<input type="text" name="birthday" /></p>
<p>电话：<input type="text" name="phone" /> 手机：<input type="text" name="mobilephone" /></p>
<p>地址：<input type="text" name="address" /> 邮编：<input type="text" name="zip" /></p>
<p>行业：<input type="text" name="industry" /> 职务：<input type="text" name="post" /> 学历：<input type="text" name="degree" /></p>
<p>验证码：<input type="text" name="checkcode" /> <img src="<%= ViewData["Webd"] %>jquery/checkcode" alt="验证码" /></p>
<p><input type="submit" value="注册" /></p>
</form>
</body></html>
