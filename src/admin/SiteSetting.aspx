<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.SiteSetting" %>
<%@ Register TagPrefix="uc" TagName="Oneselect" Src="controls/Oneselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="controls/Upmappic.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>网站名称：<asp:TextBox ID="sitename_txt" runat="server" ReadOnly="true" /> (授权的报刊名称)</p>
    <p>网站域名：<asp:TextBox ID="sitedom_txt" runat="server" Width="250" /></p>
    <p>网站类型：<asp:DropDownList ID="e_type_txt" runat="server"><asp:ListItem Value="0">报纸</asp:ListItem><asp:ListItem Value="1">杂志</asp:ListItem><asp:ListItem Value="8">多刊门户</asp:ListItem></asp:DropDownList></p>
    <p>电脑版模板：<span id="e_style"><uc:Oneselect ID="e_style_txt" runat="server" /></span> <span id="mobandes"><asp:Literal ID="mobandes_txt" runat="server" /></span></p>
    <p>手机版模板：<uc:Oneselect ID="m_style_txt" runat="server" /> <asp:CheckBox ID="isuserstyle_txt" runat="server" Text="读者可选模板" /></p>
    <p>标志类型：<asp:DropDownList ID="logotype_txt" runat="server"><asp:ListItem Value="0">文字</asp:ListItem><asp:ListItem Value="1">图片</asp:ListItem></asp:DropDownList>
        标志图片：<uc:Upmappic ID="Upmappic1" runat="server" /></p>
    <p>版面图宽：<asp:TextBox ID="pwidth_txt" runat="server" Width="60" /> 高：<asp:TextBox ID="pheight_txt" runat="server" Width="60" />
        手机最大宽度：<asp:TextBox ID="mwidth_txt" runat="server" Width="60" /> 图片质量：<asp:TextBox ID="qualitynum_txt" runat="server" Width="40" /></p>
    <p>默认首页：<asp:TextBox ID="defaultpage_txt" runat="server" /> 编辑器：<asp:DropDownList ID="editor_txt" runat="server"><asp:ListItem Value="tinymce">tinymce</asp:ListItem><asp:ListItem Value="ueditor">ueditor</asp:ListItem></asp:DropDownList></p>
    <p>排序：<input type="radio" name="issort_txt" id="issort0" value="0" />按版次 <input type="radio" name="issort_txt" id="issort1" value="1" />按排序号</p>
    <p>备案号：<asp:TextBox ID="icp_txt" runat="server" /></p>
    <p>版权声明：<br /><asp:TextBox ID="declaration_txt" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></p>
    <p>
        <asp:CheckBox ID="iscopy_txt" runat="server" Text="禁止复制" /> <asp:CheckBox ID="isping_txt" runat="server" Text="开启评论" />
        <asp:CheckBox ID="isshen_txt" runat="server" Text="评论需审核" /> <asp:CheckBox ID="isdatesort_txt" runat="server" Text="按日期排序" />
        <asp:CheckBox ID="ispage_txt" runat="server" Text="内页标题" /> <asp:CheckBox ID="isuserlogin_txt" runat="server" Text="会员登录阅读" />
        <asp:CheckBox ID="ismobile_txt" runat="server" Text="手机版" /> <asp:CheckBox ID="isInserrpic_txt" runat="server" Text="广告图轮播" />
        <asp:CheckBox ID="isfee_txt" runat="server" Text="收费阅读" /> <asp:CheckBox ID="ismaster_txt" runat="server" Text="顶部导航" />
        <asp:CheckBox ID="isintime_txt" runat="server" Text="新闻网站同步" /> <asp:CheckBox ID="iscms_txt" runat="server" Text="跨域CMS同步" />
        <asp:CheckBox ID="isCC_txt" runat="server" Text="防采集" /> <asp:CheckBox ID="isAllowIP_txt" runat="server" Text="IP限制" />
        <asp:CheckBox ID="isNoAgent_txt" runat="server" Text="拒绝不明浏览器" /> <asp:CheckBox ID="iskey_txt" runat="server" Text="关键字替换" />
        <asp:CheckBox ID="isgray_txt" runat="server" Text="页面变灰" /> <asp:CheckBox ID="ispassdate_txt" runat="server" Text="过期文章处理" />
    </p>
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /> <a href="ResetApp.aspx">重启应用</a></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        document.querySelector('#e_style select').addEventListener('change', function () {
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/Getmobandes.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { document.getElementById('mobandes').textContent = x.responseText; };
            x.send('p=' + encodeURIComponent(this.value));
        });
    </script>
</asp:Content>
