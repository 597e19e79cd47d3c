<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Dingyuesetup" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>发件人名称：<asp:TextBox ID="smtpchen_txt" runat="server" /></p>
    <p>邮箱地址：<asp:TextBox ID="smtpemail_txt" runat="server" Width="250" /></p>
    <p>邮箱密码：<asp:TextBox ID="smtppass_txt" runat="server" /></p>
    <p>SMTP服务器：<asp:TextBox ID="smtpserver_txt" runat="server" Width="250" /> (主机名，或 主机名:端口)</p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="fromrefer" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="保存并发送测试邮件" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
