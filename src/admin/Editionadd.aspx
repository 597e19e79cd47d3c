<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Editionadd" %>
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
    <p>版面标题：<asp:TextBox ID="pagetitle_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="pagetitle_txt" ErrorMessage="版面标题不能为空" Display="None" /></p>
    <p>版面PDF：<label><input type="radio" name="forpdf" value="0" checked="checked" />上传</label> <uc:Uponenopostpic ID="Uponenopostpic1" runat="server" /><br />
        <label><input type="radio" name="forpdf" value="1" />服务器文件</label> <input type="text" name="pagepdf_txt2" id="pagepdf_txt2" />
        <a href="javascript:void(0);" onclick="window.open('FileBrowse.aspx?n=pagepdf_txt2','browse','width=640,height=480');">浏览</a>
        <label><input type="radio" name="forpdf" value="2" />在线PDF</label> <input type="text" name="pdfurl_txt" /></p>
    <p>版面大图：<uc:Upmappic ID="Upmappic1" runat="server" /> <asp:CheckBox ID="ismany_txt" runat="server" Text="跨版" /></p>
    <p>版面小图：<uc:Upzoompic ID="Upzoompic1" runat="server" /></p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <h4>整期PDF发布</h4>
    <p>把一个多页PDF发布为所选刊期的全部版面（第N页放入上级版面下的第N个版面）：
        <span class="upfile"><input type="text" id="qipdf" /> <input type="file" /> <input type="button" value="上传" onclick="upfile(this, '<%= Webd() %>editors/uploadinc/Upallfiles.aspx?extname=pdf')" /></span>
        上级版面：<select id="bigpageid"><option value="0">根级</option></select>
        <label><input type="checkbox" id="qipdf_pdf" checked="checked" />拆分单页PDF</label> <input type="button" value="发布" onclick="makeqi();" /></p>
    <script type="text/javascript">
        function checkform() {
            if (!document.getElementById('qi_sel').value) { alert('请选择刊期！'); return false; }
            if (!document.getElementById('<%= pagetitle_txt.ClientID %>').value) { alert('版面标题不能为空！'); return false; }
            return validators();
        }
        postjson('jquery/Pageclass.aspx', { p: 0 }, function (r) { setoptions(document.getElementById('bigpageid'), r.classtable, 'id', 'classname'); });
        /* Publishes all pages of the chosen issue from one PDF (jquery/MakeqiPhoto). */
        function makeqi() {
            var q = document.getElementById('qi_sel').value, p = document.getElementById('qipdf').value;
            if (!q || !p) { alert('请选择刊期并上传PDF！'); return; }
            postjson('jquery/MakeqiPhoto.aspx', { p: p, id: q, bigpageid: document.getElementById('bigpageid').value, pdf: document.getElementById('qipdf_pdf').checked ? 1 : 0 },
                function (r) { alert(r.msg); });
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
