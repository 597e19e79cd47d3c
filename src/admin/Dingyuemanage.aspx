<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Dingyuemanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>订阅读者</h3>
    <p>邮箱：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th></th><th>邮箱</th><th>订阅</th><th>有效</th><th>发送</th><th>队列</th><th>时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><input type="checkbox" name="selid" value="<%# Eval("id") %>" /></td><td><%# HttpUtility.HtmlEncode(Eval("email")) %></td>
                    <td><%# State(Eval("isding")) %></td><td><%# ValidState(Eval("isvalid")) %></td><td><%# SendState(Eval("issend")) %></td><td><%# DuiState(Eval("isdui")) %></td>
                    <td><%# Eval("addtime") %></td>
                    <td><a href="dingyueedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="dingyueedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Button ID="addsend" runat="server" Text="加入发送队列" OnClick="addsend_Click" /> <asp:Button ID="delsend" runat="server" Text="取消发送队列" OnClick="delsend_Click" />
        <asp:Button ID="Sendtoemail" runat="server" Text="发送给队列地址" /> <asp:Button ID="Allemail" runat="server" Text="发送给所有地址" />
        <asp:Button ID="reset" runat="server" Text="全部重置为未发送" OnClick="reset_Click" /></p>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
