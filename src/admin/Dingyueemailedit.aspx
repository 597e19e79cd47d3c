<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Dingyueemailedit" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE" Src="controls/tinyMCE.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upallfiles" Src="controls/Upallfiles.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>收件人：<asp:TextBox ID="toemail_txt" runat="server" Width="400" /></p>
    <p>标题：<asp:TextBox ID="title_txt" runat="server" Width="400" /></p>
    <p>发件人：<asp:TextBox ID="fromchen_txt" runat="server" /> &lt;<asp:TextBox ID="fromemail_txt" runat="server" Width="250" />&gt;</p>
    <p>编码：<select name="bodycode_txt"><option value="utf-8">utf-8</option><option value="gb2312"<%= bodycode == "gb2312" ? " selected=\"selected\"" : "" %>>gb2312</option></select>
        格式：<select name="htmltype_txt"><option value="1">HTML</option><option value="0"<%= bodycode != null && htmltype == 0 ? " selected=\"selected\"" : "" %>>文本</option></select></p>
    <p>内容：<br /><uc:tinyMCE ID="bodystr_txt" runat="server" /></p>
    <p><input type="checkbox" name="istxt" value="1"<%= istxtvalue ? " checked=\"checked\"" : "" %> /> 以txt文件为内容：<uc:Upallfiles ID="addfile_txt" runat="server" /></p>
    <p><input type="checkbox" name="issend" value="1"<%= issendvalue ? " checked=\"checked\"" : "" %> /> 已发送</p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="fromrefer" runat="server" />
    <asp:HiddenField ID="smtpemail_txt" runat="server" />
    <asp:HiddenField ID="smtppass_txt" runat="server" />
    <asp:HiddenField ID="smtpserver_txt" runat="server" />
    <p><asp:Button ID="Save" runat="server" Text="保存" OnClick="Save_Click" /> <asp:Button ID="SaveandSend" runat="server" Text="保存并发送" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
