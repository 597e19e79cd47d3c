<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Cardmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>充值卡管理</h3>
    <p><a href="CardMake.aspx">生成充值卡</a></p>
    <p>卡号：<input type="text" name="key" value="" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>卡号</th><th>面值</th><th>状态</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("cardnum") %></td><td><%# Eval("cardfee") %></td><td><%# CardState(Eval("orderid")) %></td>
                    <td><a href="CardMake.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
