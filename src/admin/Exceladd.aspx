<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Exceladd" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>名称：<asp:TextBox ID="excelname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="excelname_txt" ErrorMessage="名称不能为空" Display="None" /></p>
    <p>数据表名（须含Sheet字样）：<asp:TextBox ID="tablename_txt" runat="server" /></p>
    <p>图片目录：<asp:TextBox ID="filedir_txt" runat="server" /></p>
    <p>Excel文件（.xls/.xlsx）：<uc:Upsmall ID="Upsmall1" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        function checkform() {
            var n = document.getElementById('<%= excelname_txt.ClientID %>'), t = document.getElementById('<%= tablename_txt.ClientID %>');
            if (n.value.replace(/\s/g, '') == '') { alert('名称不能为空！'); return false; }
            if (t.value.toLowerCase().indexOf('sheet') < 0) { alert('自定义表名称需要含有Sheet字样！'); return false; }
            return true;
        }
    </script>
</asp:Content>
