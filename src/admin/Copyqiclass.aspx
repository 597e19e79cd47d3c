<%@ Page Language="C#" Inherits="Obvavo.admin.Copyqiclass" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>复制目录</title></head>
<body>
    <form id="form1" runat="server">
        <p>把 <%= qiname %> 的目录复制到：<asp:DropDownList ID="forqiid_txt" runat="server" /></p>
        <asp:HiddenField ID="qiid_txt" runat="server" />
        <p><asp:Button ID="Startcopy" runat="server" Text="开始复制" OnClick="Startcopy_Click" /></p>
    </form>
</body>
</html>
