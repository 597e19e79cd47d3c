<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Pageclassmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面分类</h3>
    <p><a href="Pageclassadd.aspx">添加一级版面</a></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
