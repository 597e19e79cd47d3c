<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Editionedit" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Pageclass" Src="~/admin/controls/Pageclass.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upzoompic" Src="~/admin/controls/Upzoompic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="~/admin/controls/Uponenopostpic.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>刊期：<uc:Date_Qi ID="Date_Qi1" runat="server" /></p>
    <p>版面：<uc:Pageclass ID="Pageclass1" runat="server" /></p>
    <p>版号：<asp:TextBox ID="numberid_txt" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="numberid_txt" ErrorMessage="版号不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="numberid_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="版号必须是数字" Display="None" /></p>
    <p>版面标题：<asp:TextBox ID="pagetitle_txt" runat="server" /></p>
    <p>版面PDF：<label><input type="radio" name="forpdf" value="0"<%= isurl ? "" : " checked=\"checked\"" %> />上传</label> <uc:Uponenopostpic ID="Uponenopostpic1" runat="server" /><br />
        <label><input type="radio" name="forpdf" value="1" />服务器文件</label> <input type="text" name="pagepdf_txt2" id="pagepdf_txt2" />
        <a href="javascript:void(0);" onclick="window.open('FileBrowse.aspx?n=pagepdf_txt2','browse','width=640,height=480');">浏览</a>
        <label><input type="radio" name="forpdf" value="2"<%= isurl ? " checked=\"checked\"" : "" %> />在线PDF</label> <input type="text" name="pdfurl_txt" value="<%= HttpUtility.HtmlAttributeEncode(pdfurl) %>" /></p>
    <p>版面大图：<uc:Upmappic ID="Upmappic1" runat="server" /> <asp:CheckBox ID="ismany_txt" runat="server" Text="跨版" /></p>
    <p>版面小图：<uc:Upzoompic ID="Upzoompic1" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" /><asp:HiddenField ID="id_txt" runat="server" /><asp:HiddenField ID="fromrefer" runat="server" /><asp:HiddenField ID="old_qiid" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /> <a href="Hotedit.aspx?id=<%= Editionid %>">热区编辑</a></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        function checkform() {
            if (!document.getElementById('qi_sel').value) { alert('请选择刊期！'); return false; }
            if (!document.getElementById('<%= pagetitle_txt.ClientID %>').value) { alert('版面标题不能为空！'); return false; }
            return validators();
        }
        /* A page's PDF or big picture just uploaded: jquery/MakePhoto makes its pictures (a big picture alone: jquery/MakePagemap scales it). */
        function Uploaded(box, path) {
            var big = document.getElementById('<%= Upmappic1.ClientID %>_path'), small = document.getElementById('<%= Upzoompic1.ClientID %>_path');
            var many = document.getElementById('<%= ismany_txt.ClientID %>');
            if (box.id == '<%= Uponenopostpic1.ClientID %>_path')
                postjson('jquery/MakePhoto.aspx', { p: path }, function (r) {
                    var t = r.classtable[0];
                    if (r.classtable && t.success == 1 && t.pcpath) { big.value = t.pcpath; small.value = t.mobilepath; many.checked = t.ismany == 1; }
                    else alert('PDF转换图片失败！');
                });
            else if (box == big)
                postjson('jquery/MakePagemap.aspx', { p: path, many: many.checked ? 1 : 0 }, function (r) { big.value = r; });
        }
    </script>
</asp:Content>
