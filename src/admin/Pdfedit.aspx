<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Pdfedit" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="~/admin/controls/Uponenopostpic.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>刊期与版面：<uc:Date_Qi ID="Date_Qi1" runat="server" /></p>
    <p>任务名称：<asp:TextBox ID="pname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="pname_txt" ErrorMessage="任务名称不能为空" Display="None" /></p>
    <p>PDF文件：<uc:Uponenopostpic ID="pdfpath_txt" runat="server" /></p>
    <p>状态：<asp:Literal ID="isextract_txt" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /> <a href="Pdfmanage.aspx">PDF管理</a></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        function checkform() {
            if (!document.getElementById('<%= pname_txt.ClientID %>').value) { alert('任务名称不能为空！'); return false; }
            if (!document.getElementById('<%= pdfpath_txt.ClientID %>_path').value) { alert('请上传PDF文件！'); return false; }
            return true;
        }
    </script>
</asp:Content>
