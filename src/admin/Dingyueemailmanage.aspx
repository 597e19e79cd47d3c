<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Dingyueemailmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>邮件列表</h3>
    <p><a href="Dingyueemail.aspx">写邮件</a> | <a href="Dingyuesetup.aspx">邮件服务器</a> | <a href="Dingyuesend.aspx" target="_blank">批量发送</a></p>
    <p>标题：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>标题</th><th>发件人</th><th>时间</th><th>发送</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><a href="Dingyueemailedit.aspx?id=<%# Eval("id") %>"><%# HttpUtility.HtmlEncode(leftmore(Eval("title").ToString(), 40)) %></a></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("fromemail")) %></td><td><%# Eval("addtime") %></td><td><%# SendState(Eval("issend")) %></td>
                    <td><a href="Dingyueemailedit.aspx?id=<%# Eval("id") %>">修改</a> <a href="Dingyueemailedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
</asp:Content>
