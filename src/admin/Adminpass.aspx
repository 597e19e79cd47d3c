<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Adminpass" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>用户名：<asp:TextBox ID="adminuser_txt" runat="server" ReadOnly="true" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="adminuser_txt" ErrorMessage="用户名不能为空" Display="None" /></p>
    <p>新密码：<asp:TextBox ID="adminpass_txt" runat="server" TextMode="Password" CssClass="md5pass" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adminpass_txt" ErrorMessage="密码不能为空" Display="None" />
        <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="adminpass_txt" Display="None" /></p>
    <p>确认密码：<asp:TextBox ID="adminpassI_txt" runat="server" TextMode="Password" CssClass="md5pass" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="adminpassI_txt" ErrorMessage="确认密码不能为空" Display="None" />
        <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="adminpassI_txt" Display="None" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="adminpassI_txt" ControlToCompare="adminpass_txt" ErrorMessage="两次密码不一致" Display="None" /></p>
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
