<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.ADmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>广告管理</h3>
    <p><a href="ADadd.aspx">添加广告</a> | <a href="Adtypemanage.aspx">广告位置</a></p>
    <table>
        <tr><th>广告</th><th>位置</th><th>尺寸</th><th>点击</th><th>时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# HttpUtility.HtmlEncode(Eval("adtitle")) %><br /><%# imgshow(Eval("adlink"), Eval("adfile"), Eval("adwidth"), Eval("adheight"), Eval("adtitle")) %></td>
                    <td><%# Eval("classname") %></td><td><%# Eval("adwidth") %>×<%# Eval("adheight") %></td><td><%# Eval("hits") %></td><td><%# Eval("addtime") %></td>
                    <td><a href="ADedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="ADedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
