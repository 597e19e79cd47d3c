<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Pageclassadd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>上级版面：<asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></p>
    <p>版面名称：<asp:TextBox ID="classname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="版面名称不能为空" Display="None" /></p>
    <p>排序（版号）：<asp:TextBox ID="sortid_txt" runat="server" Width="60" /></p>
    <p>英文名称：<asp:TextBox ID="classen_txt" runat="server" /></p>
    <p>说明：<asp:TextBox ID="classdes_txt" runat="server" /></p>
    <p><asp:CheckBox ID="isrefer_txt" runat="server" Text="外部链接" /> <input type="text" id="referurl_txt" runat="server" /></p>
    <asp:HiddenField ID="depth_txt" runat="server" /><asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
