<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.ResetApplication" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>重启应用</h3>
    <p>网站设置修改后，重启应用程序才能生效。</p>
    <p><asp:Button ID="Button1" runat="server" Text="重启应用" OnClick="Button1_Click" /> <asp:Button ID="Button2" runat="server" Text="返回" OnClientClick="location.href='SiteSetting.aspx';return false;" /></p>
</asp:Content>
