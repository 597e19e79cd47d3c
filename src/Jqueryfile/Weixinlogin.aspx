<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.Weixinlogin" %>
<!DOCTYPE html>
<html><head id="Head1" runat="server"><meta charset="utf-8" /><title>微信登录</title></head>
<body><form id="form1" runat="server"></form></body></html>
