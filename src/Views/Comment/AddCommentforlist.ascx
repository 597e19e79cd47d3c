<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<form method="post" action="<%= ViewData["Webd"] %>comment/addcommentsave">
<input type="hidden" name="qiid" value="<%= Html.Encode(ViewData["qiid"]) %>" /><input type="hidden" name="editionid" value="<%= Html.Encode(ViewData["editionid"]) %>" /><input type="hidden" name="newsid" value="<%= Html.Encode(ViewData["newsid"]) %>" />
<p>署名：<input type="text" name="author1" /> <input type="text" name="content1" size="40" /> <input type="submit" value="评论" /></p>
</form>
