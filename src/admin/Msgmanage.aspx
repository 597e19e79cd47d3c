<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Msgmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>留言管理</h3>
    <table>
        <tr><th>联系人</th><th>公司</th><th>邮箱</th><th>留言</th><th>时间</th><th>状态</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("contact") %></td><td><%# Eval("company") %></td><td><%# Eval("email") %></td>
                    <td><%# leftmore(Eval("des").ToString(), 40) %></td><td><%# Eval("addtime") %></td><td><%# Isreply(Eval("isreply"), Eval("isshow")) %></td>
                    <td><a href="msgreply.aspx?id=<%# Eval("id") %>">回复</a> <a href="msgreply.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
