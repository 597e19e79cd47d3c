<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Companyinfo" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>单位名称：<asp:TextBox ID="companyname_txt" runat="server" Width="300" /></p>
    <p>简称：<asp:TextBox ID="simname_txt" runat="server" /></p>
    <p>地址：<asp:TextBox ID="address_txt" runat="server" Width="300" /> 邮编：<asp:TextBox ID="postcode_txt" runat="server" /></p>
    <p>电话：<asp:TextBox ID="tel_txt" runat="server" /> 传真：<asp:TextBox ID="fax_txt" runat="server" /></p>
    <p>邮箱：<asp:TextBox ID="email_txt" runat="server" /></p>
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
