<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<script type="text/javascript" src="<%= ViewData["Webd"] %>js/reader.js"></script>
<form method="post" action="<%= ViewData["Webd"] %>comment/addcommentsave" onsubmit="return postencoded(this)">
<input type="hidden" name="qiid" value="<%= Html.Encode(ViewData["qiid"]) %>" /><input type="hidden" name="editionid" value="<%= Html.Encode(ViewData["editionid"]) %>" /><input type="hidden" name="newsid" value="<%= Html.Encode(ViewData["newsid"]) %>" />
<p>署名：<input type="text" name="author1" /> 评分：<select name="point"><option value="0">不评分</option><option value="1">1</option><option value="2">2</option><option value="3">3</option><option value="4">4</option><option value="5">5</option></select></p>
<p><textarea name="content1" rows="4" cols="60"></textarea></p>
<p><input type="submit" value="发表评论" /></p>
</form>
