<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title>
<script type="text/javascript" src="<%= ViewData["Webd"] %>js/reader.js"></script></head>
<body>
<p><a href="<%= ViewData["Webd"] %>"><%= Html.Encode(ViewData["Sitename"]) %></a> <%= ViewData["path"] %> <%= ViewData["today"] %></p>
<%= ViewData["topmenu"] %>
<div id="corpleft"><%= ViewData["corpleft"] %></div>
<h1><%= Html.Encode(ViewData["classname"]) %></h1>
<div id="content"><%= ViewData["content"] %></div>
<form method="post" action="<%= ViewData["Webd"] %>about/tougaosave" onsubmit="return postencoded(this)">
<p>标题：<input type="text" name="title" /></p>
<p>内容：<textarea name="detail" rows="8" cols="60"></textarea></p>
<p>稿件：<input type="text" name="doc" /><br />
<iframe src="<%= ViewData["Webd"] %>Jqueryfile/Docup.aspx?inputname=doc&amp;extname=doc,docx,wps,txt,rtf,pdf,jpg,jpeg,png,gif,rar,zip" width="500" height="80"></iframe></p>
<p>联系人：<input type="text" name="contactman" /> 电话：<input type="text" name="tel" /> Email：<input type="text" name="email" /></p>
<p>验证码：<input type="text" name="checkcode" /> <img src="<%= ViewData["Webd"] %>jquery/checkcode" alt="验证码" /></p>
<p><input type="hidden" name="fromurl" value="<%= Html.Encode(ViewData["fromurl"]) %>" /><input type="submit" value="投稿" /></p>
</form>
<% Mvcmode.Mvc_companyinfo c = ViewData["mvc_companyinfo"] as Mvcmode.Mvc_companyinfo; if (c != null) { %>
<p><%= Html.Encode(c.Companyname) %> <%= Html.Encode(c.Address) %> <%= Html.Encode(c.Tel) %> <%= Html.Encode(c.Email) %></p>
<% } %>
<p><%= ViewData["footmenu"] %></p>
<p><%= ViewData["powerby"] %></p>
</body></html>
