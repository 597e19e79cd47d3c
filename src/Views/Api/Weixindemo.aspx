<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Mvcmode.Weixin>" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= Html.Encode(ViewData["title"]) %></title>
    <script src="https://res.wx.qq.com/open/js/jweixin-1.0.0.js"></script>
</head>
<body>
<% if (ViewData["isform"].ToString() == "1") { %>
    <form method="get" action="<%= ViewData["Webd"] %>api/weixindemo">
        <p>网址：<input type="text" name="url" value="<%= Html.Encode(ViewData["url2"]) %>" /> <input type="submit" value="生成分享" /></p>
    </form>
<% } %>
    <p><a href="<%= Html.Encode(ViewData["url2"]) %>"><%= Html.Encode(ViewData["title"]) %></a></p>
<% if (Model != null) { %>
    <script type="text/javascript">
        wx.config({ appId: '<%= Model.appId %>', timestamp: <%= Model.timestamp %>, nonceStr: '<%= Model.nonceStr %>',
            signature: '<%= Model.signature %>', jsApiList: ['onMenuShareTimeline', 'onMenuShareAppMessage'] });
        wx.ready(function () {
            var share = { title: '<%= HttpUtility.JavaScriptStringEncode(ViewData["title"].ToString()) %>',
                link: '<%= HttpUtility.JavaScriptStringEncode(ViewData["url2"].ToString()) %>',
                imgUrl: '<%= HttpUtility.JavaScriptStringEncode(ViewData["pic"].ToString()) %>' };
            wx.onMenuShareTimeline(share);
            wx.onMenuShareAppMessage(share);
        });
    </script>
<% } %>
</body>
</html>
