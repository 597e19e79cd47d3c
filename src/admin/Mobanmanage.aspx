<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Mobanmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>模板管理</h3>
    <p><asp:Literal ID="add_txt" runat="server" /></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
