<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<input type="text" name="<%= Html.Encode(ViewData["inputname"]) %>" id="<%= Html.Encode(ViewData["idname"]) %>" />
<iframe src="<%= ViewData["Webd"] %>Jqueryfile/Docup.aspx?inputname=<%= HttpUtility.UrlEncode(ViewData["inputname"].ToString()) %>&amp;extname=<%= HttpUtility.UrlEncode(ViewData["extname"].ToString()) %>" width="<%= ViewData["width"].ToString() == "0" ? "500" : Html.Encode(ViewData["width"]) %>" height="80"></iframe>
