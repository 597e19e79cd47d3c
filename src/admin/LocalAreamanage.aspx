<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.LocalAreamanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>本地区域</h3>
    <p><a href="LocalAreaadd.aspx">添加一级区域</a></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
