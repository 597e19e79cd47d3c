<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Corpmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>关于栏目</h3>
    <p><a href="corpadd.aspx">添加栏目</a></p>
    <asp:Literal ID="menuli" runat="server" />
</asp:Content>
