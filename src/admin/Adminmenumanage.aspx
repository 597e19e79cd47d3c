<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Adminmenumanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>后台导航管理</h3>
    <p><a href="Adminmenuadd.aspx">添加导航</a></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
