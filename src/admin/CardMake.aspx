<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.CardMake" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>卡号：<asp:TextBox ID="cardnum_txt" runat="server" /> <asp:Button ID="make_key" runat="server" Text="生成卡号" OnClick="make_Click" /> <asp:Literal ID="make_msg" runat="server" /></p>
    <p>面值：<asp:TextBox ID="cardfee_txt" runat="server" Width="80" /> 元 <asp:Literal ID="fee_msg" runat="server" /></p>
    <p><asp:Literal ID="orderid_txt" runat="server" /></p>
    <p><asp:Button ID="Add" runat="server" Text="保存" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
