<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Mobanadd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>模板名称：<asp:TextBox ID="classname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="模板名称不能为空" Display="None" /></p>
    <p>模板目录名：<asp:TextBox ID="classen_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="classen_txt" ErrorMessage="模板目录名不能为空" Display="None" /></p>
    <p>说明：<asp:TextBox ID="classdes_txt" runat="server" Width="300" /></p>
    <p>排序：<asp:TextBox ID="sortid_txt" runat="server" Width="50" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
