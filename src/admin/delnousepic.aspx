<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Delnousepic" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>清理无用图片</h3>
    <p>已删除不属于任何文章或栏目的图片，以及无效的文章内容记录。</p>
</asp:Content>
