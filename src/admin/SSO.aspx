<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.SSO" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>凭证KEY：<asp:TextBox ID="signkey_txt" runat="server" Width="300" /> <asp:Button ID="make_key" runat="server" Text="生成KEY" OnClick="make_Click" /></p>
    <p>会员登录地址：<asp:TextBox ID="userurl_txt" runat="server" Width="300" /></p>
    <p><asp:Literal ID="lasttime_txt" runat="server" /></p>
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
