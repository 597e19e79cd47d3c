<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Adtypemanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>广告位置</h3>
    <p><asp:Literal ID="add_txt" runat="server" /></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
</asp:Content>
