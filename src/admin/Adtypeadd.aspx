<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Adtypeadd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>位置名称：<asp:TextBox ID="classname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="位置名称不能为空" Display="None" /></p>
    <p>英文名：<asp:TextBox ID="classen_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="classen_txt" ErrorMessage="英文名不能为空" Display="None" /></p>
    <p>说明：<asp:TextBox ID="classdes_txt" runat="server" Width="300" /></p>
    <p>宽：<asp:TextBox ID="adwidth_txt" runat="server" Width="60" /> px
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="adwidth_txt" ErrorMessage="宽度不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="adwidth_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="宽度应为整数" Display="None" />
        高：<asp:TextBox ID="adheight_txt" runat="server" Width="60" /> px
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adheight_txt" ErrorMessage="高度不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="adheight_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="高度应为整数" Display="None" /></p>
    <p>排序：<asp:TextBox ID="sortid_txt" runat="server" Width="50" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
