<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Mvcmode.E_pingviewlist>" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<p><%= ViewData["issuedate_cn"] %> <%= ViewData["today"] %></p>
<%= ViewData["topmenu"] %>
<p><% if (ViewData["preqihref"] != null && ViewData["preqihref"].ToString() != "") { %><a href="<%= ViewData["preqihref"] %>">上一期</a> <% } %><% if (ViewData["nextqihref"] != null && ViewData["nextqihref"].ToString() != "") { %><a href="<%= ViewData["nextqihref"] %>">下一期</a><% } %></p>
<h1>评论：<%= ViewData["linktitle"] %></h1>
<p>共<%= ViewData["total"] %>条评论</p>
<% foreach (Mvcmode.E_ping p in Model.E_pingItems) Html.RenderPartial("Replies", p); %>
<p><%= ViewData["pagemsg"] %></p>
<% Html.RenderPartial("AddComment"); %>
<p><%= ViewData["footmenu"] %></p>
<p><%= ViewData["powerby"] %></p>
</body></html>
