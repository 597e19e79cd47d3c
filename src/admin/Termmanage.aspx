<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Termmanage" %>
<%@ Register TagPrefix="uc" TagName="Date_Month" Src="~/admin/controls/Date_Month.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>刊期管理</h3>
    <p><a href="Termadd.aspx">添加刊期</a> | 排序：<a href="Termmanage.aspx?order=qi">期数</a> <a href="Termmanage.aspx?order=date">日期</a> <a href="Termmanage.aspx?order=id">添加</a>
        (<a href="Termmanage.aspx?sort=up">升序</a> <a href="Termmanage.aspx?sort=down">降序</a>)
        | <uc:Date_Month ID="Date_Month1" runat="server" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>期数</th><th>年期数</th><th>出版日期</th><th>名称</th><th>状态</th><th>目录</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td>第<%# Eval("totalqi") %>期</td><td><%# Eval("y_qi") %></td><td><%# Cndate(Eval("issuedate")) %></td><td><%# leftmore(Eval("qiname").ToString(), 20) %></td>
                    <td><%# State(Eval("isshow")) %></td><td><%# Qiclass(Eval("id")) %></td>
                    <td><a href="Editionmanage.aspx?qi=<%# Eval("id") %>">版面</a> <a href="Termedit.aspx?id=<%# Eval("id") %>">修改</a>
                        <a href="Termedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗？');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">function Win_open(url) { window.open(url, 'copyqiclass', 'width=480,height=240'); }</script>
</asp:Content>
