<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Packagemanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>套餐管理</h3>
    <p><a href="Packageadd.aspx">添加套餐</a></p>
    <p>名称：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>名称</th><th>价格</th><th>可读往期</th><th>订阅天数</th><th>固定日期</th><th>排序</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("pname") %></td><td><%# Eval("pfee") %></td><td><%# Eval("daypre") %></td><td><%# Eval("daynext") %></td><td><%# Eval("pfixed") %></td><td><%# Eval("sortid") %></td>
                    <td><a href="Packageedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Packageedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
