<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Dingyueedit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>邮箱：<asp:TextBox ID="email_txt" runat="server" Width="300" /></p>
    <p><asp:CheckBox ID="isding_txt" runat="server" Text="订阅" /> <asp:CheckBox ID="isvalid_txt" runat="server" Text="有效" />
        <asp:CheckBox ID="isdui_txt" runat="server" Text="在发送队列" /> <asp:CheckBox ID="issend_txt" runat="server" Text="已发送" /></p>
    <p>订阅时间：<asp:Literal ID="addtime_txt" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
