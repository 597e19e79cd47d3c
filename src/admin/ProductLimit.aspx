<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.ProductLimit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p><asp:Literal ID="Literal1" runat="server" /></p>
</asp:Content>
