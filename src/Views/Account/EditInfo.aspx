<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Mvcmode.Mvc_userreg>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>个人资料：<%= Html.Encode(Model.User.User_en) %></h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<form method="post" action="<%= ViewData["Webd"] %>account/editinfosave">
<p>Email：<input type="text" name="email" value="<%= Html.Encode(Model.Email) %>" /></p>
<p>昵称：<input type="text" name="usernick" value="<%= Html.Encode(Model.Usernick) %>" /> 姓名：<input type="text" name="realname" value="<%= Html.Encode(Model.Realname) %>" /></p>
<p>性别：<select name="sex"><option value="1"<%= Model.Sex == 1 ? " selected=\"selected\"" : "" %>>男</option><option value="0"<%= Model.Sex == 0 ? " selected=\"selected\"" : "" %>>女</option></select>
出生日期：<input type="text" name="birthday" value="<%= Model.Birthday == DateTime.MinValue ? "" : Model.Birthday.ToString("yyyy-MM-dd") %>" /></p>
<p>电话：<input type="text" name="phone" value="<%= Html.Encode(Model.Tel) %>" /> 手机：<input type="text" name="mobilephone" value="<%= Html.Encode(Model.Mobile) %>" /></p>
<p>地址：<input type="text" name="address" value="<%= Html.Encode(Model.Address) %>" /> 邮编：<input type="text" name="zip" value="<%= Html.Encode(Model.Postcode) %>" /></p>
<p>行业：<input type="text" name="industry" value="<%= Model.Hangye %>" /> 职务：<input type="text" name="post" value="<%= Model.Zhiwu %>" /> 学历：<input type="text" name="degree" value="<%= Model.Xueli %>" /></p>
<p><input type="submit" value="保存" /></p>
</form>
</body></html>
