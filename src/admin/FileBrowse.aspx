<%@ Page Language="C#" Inherits="Obvavo.admin.FileBrowse" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>选择</title></head>
<body>
    <form id="form1" runat="server">
        <p>当前目录：<asp:Label ID="Label2" runat="server" /> <a href="FileBrowse.aspx?fpath=<%= HttpUtility.UrlEncode(Curpath) %>&amp;r=1&amp;n=<%= HttpUtility.UrlEncode(Inputname) %>">上一级</a></p>
        <asp:Table ID="Table1" runat="server" />
    </form>
</body>
</html>
