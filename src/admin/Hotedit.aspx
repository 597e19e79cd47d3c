<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Hotedit" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE_imgmap" Src="~/admin/controls/tinyMCE_imgmap.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p><asp:Literal ID="editionname_txt" runat="server" /> 第<asp:Literal ID="numberid_txt" runat="server" />版 <asp:Literal ID="pagetitle_txt" runat="server" /></p>
    <p>热区（版面图片与 map 区域）：<a href="<%= Webd() %>Jqueryfile/List_editor.aspx?editionid=<%= id_txt.Value %>" target="_blank">本版文章链接</a></p>
    <uc:tinyMCE_imgmap ID="content_txt" runat="server" />
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">function checkform() { return true; }</script>
</asp:Content>
