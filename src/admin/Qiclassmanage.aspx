<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Qiclassmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><%= qiname %>目录管理</h3>
    <p><a href="Qiclassadd.aspx?parentid=0&amp;qi=<%= qiid %>">添加目录</a> | <a href="Termmanage.aspx">刊期管理</a></p>
    <ul><asp:Literal ID="menuli" runat="server" /></ul>
    <asp:HiddenField ID="qiid_txt" runat="server" />
</asp:Content>
