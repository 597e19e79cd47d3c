<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Classmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>分类管理</h3>
    <p><a href="Classadd.aspx">添加一级分类</a></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
