<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Databak" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>备份文件保存在 <%= Webd() + FeiShareLibrary.Fun.Savedata %>/database/ 目录下。</p>
    <p><asp:CheckBox ID="isdate_txt" runat="server" Text="以日期命名备份文件（不选则以数据库名命名，覆盖上次备份）" Checked="true" /></p>
    <p><asp:Button ID="Add" runat="server" Text="备份数据库" OnClick="Edit_Click" /></p>
    <asp:Literal ID="Literal2" runat="server" />
</asp:Content>
