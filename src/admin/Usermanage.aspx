<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Usermanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>会员管理</h3>
    <p><a href="Useradd.aspx">添加会员</a></p>
    <p>用户名或昵称：<input type="text" name="key" value="" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>用户名</th><th>地区</th><th>注册时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# HttpUtility.HtmlEncode(Eval("user_en")) %><%# HttpUtility.HtmlEncode(Usernick(Eval("usernick").ToString())) %></td>
                    <td><%# Cnnames((int)Eval("cityid"), (int)Eval("userid")) %></td><td><%# Eval("addtime") %></td>
                    <td><a href="Useredit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Useredit.aspx?action=del&amp;userid=<%# Eval("userid") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
