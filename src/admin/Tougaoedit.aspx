<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Tougaoedit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>标题：<asp:TextBox ID="title_txt" runat="server" Width="400" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="title_txt" ErrorMessage="标题不能为空" Display="None" /></p>
    <p>联系人：<asp:TextBox ID="contact_txt" runat="server" /></p>
    <p>内容：<br /><textarea id="content_txt" runat="server" rows="15" cols="80"></textarea></p>
    <p>附件：<asp:Literal ID="fordoc_show" runat="server" /> <asp:Literal ID="fordoc_down" runat="server" /></p>
    <p>电话：<asp:TextBox ID="tel_txt" runat="server" /> 邮箱：<asp:TextBox ID="email_txt" runat="server" /></p>
    <p>投稿时间：<asp:Literal ID="addtime_txt" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="fromrefer" runat="server" />
    <asp:HiddenField ID="fordoc_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
