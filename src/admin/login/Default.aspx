<%@ Page Language="C#" Inherits="Obvavo.admin.login.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理登录</title>
    <script type="text/javascript" src="../js/admin.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>管理登录</h3>
        <p><asp:Literal ID="Message" runat="server" /></p>
        <p>用户名：<asp:TextBox ID="adminuser_txt" runat="server" /></p>
        <p>密　码：<asp:TextBox ID="adminpass_txt" runat="server" TextMode="Password" CssClass="md5pass" /></p>
        <p>验证码：<asp:TextBox ID="checkcode_txt" runat="server" Width="60" /> <img src="CheckCode.aspx" alt="验证码" onclick="this.src='CheckCode.aspx?'+Math.random();" /></p>
        <p><asp:Button ID="Login" runat="server" Text="登录" OnClick="Login_Click" /></p>
    </form>
</body>
</html>
