<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Keyword" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>敏感关键字（用逗号或换行分隔）：<br /><asp:TextBox ID="keyword_txt" runat="server" TextMode="MultiLine" Rows="10" Columns="60" /></p>
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
