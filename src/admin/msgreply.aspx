<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Msgreply" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>联系人：<asp:Literal ID="contact_txt" runat="server" /> 邮箱：<asp:Literal ID="email_txt" runat="server" /> 城市：<asp:Literal ID="cityname_txt" runat="server" /></p>
    <p>公司：<asp:Literal ID="company_txt" runat="server" /> 网址：<asp:Literal ID="companyurl_txt" runat="server" /> 电话：<asp:Literal ID="tel_txt" runat="server" /></p>
    <p>来源：<asp:Literal ID="fromtxt_txt" runat="server" /></p>
    <p>留言：<br /><asp:Literal ID="des_txt" runat="server" /></p>
    <p><asp:Literal ID="contact2_txt" runat="server" /></p>
    <p>回复：<br /><asp:TextBox ID="reply_txt" runat="server" TextMode="MultiLine" Rows="8" Columns="80" /></p>
    <p><asp:CheckBox ID="isreply_txt" runat="server" Text="回复内容发送到留言人邮箱" /> <asp:CheckBox ID="isshow_txt" runat="server" Text="前台显示" /></p>
    <asp:HiddenField ID="isreply_msg" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="回复" OnClick="Reply_Click" /></p>
</asp:Content>
