<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title>
<script type="text/javascript" src="<%= ViewData["Webd"] %>js/reader.js"></script></head>
<body>
<h1>在线留言</h1>
<p>共<%= ViewData["total"] %>条留言</p>
<% foreach (Mvcmode.Mvc_msg m in (System.Collections.Generic.List<Mvcmode.Mvc_msg>)ViewData["msglist"]) { %>
<div class="msg"><p><strong><%= m.Contact %></strong> <%= m.Addtime %></p><p><%= FeiShareLibrary.Fun.Textout(m.Des) %></p></div>
<% } %>
<p><%= ViewData["pagemsg"] %></p>
<form method="post" action="<%= ViewData["Webd"] %>liuyan/addsave" onsubmit="return postencoded(this)">
<p>姓名：<input type="text" name="contact" value="<%= Html.Encode(ViewData["plsign"]) %>" /></p>
<p>Email：<input type="text" name="email" value="<%= Html.Encode(ViewData["plemail"]) %>" /></p>
<p>公司：<input type="text" name="company" /> 网址：<input type="text" name="companyurl" /></p>
<p>来源：<input type="text" name="fromtxt" /> 电话：<input type="text" name="tel" /></p>
<p>留言：<textarea name="des" rows="6" cols="60"></textarea></p>
<p>验证码：<input type="text" name="verifyCode" /> <img src="<%= ViewData["Webd"] %>jquery/checkcode" alt="验证码" /></p>
<p><input type="submit" value="提交留言" /><% if (ViewData["islogin"].ToString() == "1") { %> （已登录）<% } %></p>
</form>
<p><%= ViewData["powerby"] %></p>
</body></html>
