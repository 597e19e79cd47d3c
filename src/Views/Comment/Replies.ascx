<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl<Mvcmode.E_ping>" %>
<div class="ping"><p><strong><%= Model.Plsign %></strong> <%= Model.Addtime %><% if (Model.Scoreall > 0) { %> 评分：<%= Model.Scoreall %><% } %></p>
<p><%= FeiShareLibrary.Fun.Textout(Model.Pldetail) %></p>
<% foreach (Mvcmode.E_ping r in Model.Replies) { %><blockquote class="reply"><strong><%= r.Plsign %></strong> 回复：<%= FeiShareLibrary.Fun.Textout(r.Pldetail) %></blockquote><% } %>
<form method="post" action="<%= ViewData["Webd"] %>comment/addreplysave" onsubmit="return postencoded(this)">
<input type="hidden" name="pingid" value="<%= Model.Id %>" /><input type="hidden" name="qiid" value="<%= Model.Qiid %>" /><input type="hidden" name="editionid" value="<%= Model.Editionid %>" /><input type="hidden" name="newsid" value="<%= Model.Newsid %>" />
<p>署名：<input type="text" name="author1" /> <input type="text" name="content1" size="40" /> <input type="submit" value="回复" /></p>
</form></div>
