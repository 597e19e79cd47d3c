<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<script type="text/javascript" src="<%= ViewData["Webd"] %>js/reader.js"></script>
<form method="post" action="<%= ViewData["Webd"] %>comment/addcommentsave" onsubmit="return postencoded(this)">
<input type="hidden" name="qiid" value="<%= Html.Encode(ViewData["qiid"]) %>" /><input type="hidden" name="editionid" value="<%= Html.Encode(ViewData["editionid"]) %>" /><input type="hidden" name="newsid" value="<%= Html.Encode(ViewData["newsid"]) %>" />
<p>署名：<input type="text" name="author1" /> <input type="text" name="content1" size="40" /> <input type="submit" value="评论" /></p>
</form>
