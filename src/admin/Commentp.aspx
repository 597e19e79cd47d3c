<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Commentp" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>评论处理</h3>
    <asp:Literal ID="Literal1" runat="server" />
</asp:Content>
