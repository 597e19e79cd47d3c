<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Noright" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>您没有此项操作的权限！</p>
    <p><asp:Literal ID="Literal1" runat="server" /></p>
</asp:Content>
