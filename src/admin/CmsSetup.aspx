<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.CmsSetup" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>一级分类地址：<asp:TextBox ID="cataurl_txt" runat="server" Width="400" /></p>
    <p>二级分类地址：<asp:TextBox ID="cataurl2_txt" runat="server" Width="400" /></p>
    <p>发布接收地址：<asp:TextBox ID="posturl_txt" runat="server" Width="400" /></p>
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
