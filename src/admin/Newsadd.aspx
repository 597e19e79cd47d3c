<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Newsadd" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upcon" Src="~/admin/controls/Upcon.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="~/admin/controls/Upsmall.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="~/admin/controls/Upallfiles.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>刊期版面：<uc:Date_Qi ID="Date_Qi1" runat="server" /> 已选版面：<span id="pageshow"><%= pageshowmsg %></span></p>
    <p>目录：<select name="qiclid_txt" id="qiclid_txt"><option value="0">请选择</option><% if (nowqiclid > 0) { %><option value="<%= nowqiclid %>" selected="selected"><%= nowqiclid %></option><% } %></select></p>
    <p>分类：<asp:PlaceHolder ID="PlaceHolder_newsclass" runat="server" /></p>
    <% if (Cmsset != null) { %><p>CMS分类：<select name="cmscata_0"><%= Cmsoptions(Cmsset.Cataurl) %></select> <select name="cmscata2_0"><%= Cmsoptions(Cmsset.Cataurl2) %></select>
        <input type="hidden" name="cmsdepth1" value="0" /><input type="hidden" name="cmsdepth2" value="0" /></p><% } %>
    <p>引题：<asp:TextBox ID="jiantitle_txt" runat="server" Width="400" /></p>
    <p>标题：<asp:TextBox ID="title_txt" runat="server" Width="400" /> 点击：<asp:Literal ID="hits_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title_txt" ErrorMessage="标题不能为空" Display="None" /></p>
    <p>副题：<asp:TextBox ID="subtitle_txt" runat="server" Width="400" /></p>
    <p>手机标题：<asp:TextBox ID="waptitle_txt" runat="server" Width="400" /></p>
    <p>关键字：<asp:TextBox ID="keywords_txt" runat="server" /></p>
    <p>作者：<asp:TextBox ID="author_txt" runat="server" /> 记者：<asp:TextBox ID="reporter_txt" runat="server" />
        编辑：<asp:TextBox ID="editer_txt" runat="server" /> 审核：<asp:TextBox ID="auditor_txt" runat="server" /></p>
    <p><asp:CheckBox ID="isrefer_txt" runat="server" Text="转向链接" /> <span id="referdiv" style="display:none"><input type="text" id="referurl_txt" runat="server" /></span></p>
    <div>内容：<asp:PlaceHolder ID="editor_div" runat="server" /></div>
    <p>内容图片：<uc:Upcon ID="Up1" runat="server" /></p>
    <p><asp:CheckBox ID="ispic_txt" runat="server" Text="图片新闻" /> <asp:CheckBox ID="istv_txt" runat="server" Text="视频新闻" /> <asp:CheckBox ID="istj_txt" runat="server" Text="推荐" />
        显示方式：<select name="showtype_txt"><option value="0"<%= Showtype == 0 ? " selected=\"selected\"" : "" %>>普通</option><option value="1"<%= Showtype == 1 ? " selected=\"selected\"" : "" %>>单图</option><option value="2"<%= Showtype == 2 ? " selected=\"selected\"" : "" %>>三图</option></select></p>
    <p id="picdiv">缩略图：<uc:Upsmall ID="Upsmall1" runat="server" /></p>
    <p id="tvdiv" style="display:none">视频：<uc:Upallfiles ID="UpallfilesTv1" runat="server" /></p>
    <p>来源：<asp:TextBox ID="froms_txt" runat="server" /> 来源网址：<asp:TextBox ID="fromsurl_txt" runat="server" /></p>
    <p>排序：<asp:TextBox ID="sortid_txt" runat="server" Width="50" /> 更新时间：<asp:TextBox ID="edittime_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="edittime_txt" ErrorMessage="更新时间不能为空" Display="None" />
        点击数：<asp:TextBox ID="hits2_txt" runat="server" Width="60" /></p>
    <p><asp:CheckBox ID="iscmsfabu" runat="server" Text="同步发布到CMS" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="infoid_txt" runat="server" />
    <asp:HiddenField ID="fromrefer" runat="server" />
    <asp:HiddenField ID="classbak_txt" runat="server" />
    <asp:HiddenField ID="innewsid_txt" runat="server" />
    <asp:HiddenField ID="ininfoid_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        function field(id) { return document.getElementById('<%= title_txt.ClientID %>'.replace('title_txt', id)); }
        function checkform() {
            if (field('title_txt').value.replace(/\s/g, '') == '') { alert('标题不能为空！'); return false; }
            if (field('edittime_txt').value.replace(/\s/g, '') == '') { alert('更新时间不能为空！'); return false; }
            return true;
        }
        function showhttp() { document.getElementById('referdiv').style.display = field('isrefer_txt').checked ? '' : 'none'; }
        function showpic() { }
        function showtv() { document.getElementById('tvdiv').style.display = field('istv_txt').checked ? '' : 'none'; }
        function delpage(id, name) {
            if (!confirm('确定从' + name + '移除吗？')) return;
            var box = document.getElementById('pagevalue');
            var ids = box.value.split(',').filter(function (v) { return v != String(id); });
            box.value = ids.length ? ids.join(',') : '0';
            document.getElementById('eachpage').selectedIndex = 0;
            document.getElementById('pageshow').innerHTML = '（已移除' + name + '，保存后生效）';
        }
        // A page chosen joins the article's pages (pagevalue); another issue starts them afresh
        // and lists its contents entries (jquery/qiclass).
        document.getElementById('eachpage').addEventListener('change', function () {
            var p = this, box = document.getElementById('pagevalue'), name = p.options[p.selectedIndex].text;
            if (!p.value) return;
            box.value = box.value.split(',').filter(function (v) { return v != '' && v != '0' && v != p.value; }).concat([p.value]).join(',');
            document.getElementById('pageshow').innerHTML += ' ' + name + '(<a href="javascript:delpage(' + p.value + ',\'' + name + '\')">删除</a>)';
        });
        function qiclass() {
            var q = document.getElementById('qi_sel'), c = document.getElementById('qiclid_txt');
            if (q.value) postjson(adminroot + 'jquery/qiclass.aspx', { qi: q.value }, function (r) { setoptions(c, r.classtable, 'id', 'classname'); });
        }
        document.getElementById('qi_sel').addEventListener('change', function () {
            document.getElementById('pagevalue').value = '0';
            document.getElementById('pageshow').innerHTML = '';
            document.getElementById('qiclid_txt').length = 1;
            qiclass();
        });
        qiclass();
    </script>
</asp:Content>
