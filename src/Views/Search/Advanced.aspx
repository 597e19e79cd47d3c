<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title><%= ViewData["Title"] %></title>
<meta name="keywords" content="<%= ViewData["Keywords"] %>" /><meta name="description" content="<%= ViewData["Description"] %>" /></head>
<body>
    <p><%= ViewData["path"] %>文章检索</p>
    <form method="post" action="<%= ViewData["Webd"] %>search">
        <p>关键字：<input type="text" name="key" value="<%= Html.Encode(ViewData["keyword"]) %>" />
            <select name="type"><option value="0">标题</option><option value="1">作者</option><option value="2">正文</option></select></p>
        <p>年：<input type="text" name="qi_year" size="4" /> 月：<input type="text" name="qi_month" size="2" /> 期号：<input type="text" name="qi_sel" size="6" /></p>
        <p>排序：<select name="sort"><option value="date">发布</option><option value="issuedate">出版日期</option><option value="name">标题</option></select>
            <select name="order"><option value="">降序</option><option value="up">升序</option></select>
            <input type="submit" value="检索" /></p>
    </form>
    <p><a href="<%= ViewData["Webd"] %>pagesearch/advanced">版面检索</a></p>
    <p><%= ViewData["footmenu"] %></p>
</body>
</html>
