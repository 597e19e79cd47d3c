<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>管理首页</h3>
    <p>欢迎使用数字报刊管理后台。请从左侧菜单选择要管理的内容。</p>
</asp:Content>
