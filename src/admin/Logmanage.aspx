<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Logmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>操作日志</h3>
    <p><a href="Logmanage.aspx?logtype=1">操作日志</a> | <a href="Logmanage.aspx?logtype=2">错误日志</a>
        | <a href="javascript:void(0);" onclick="dellog('logtype=<%= Logtype %>');">清空本类日志</a></p>
    <table>
        <tr><th>用户</th><th>内容</th><th>网址</th><th>IP</th><th>时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Msg(Eval("Username"), "") %></td><td><%# Con(Eval("Logcon"), Eval("Id")) %></td>
                    <td><%# leftmore(Eval("Cururl").ToString(), 40) %></td><td><%# Eval("Logip") %></td><td><%# Eval("Addtime") %></td>
                    <td><a href="javascript:void(0);" onclick="dellog('id=<%# Eval("Id") %>');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function show(id) {
            var x = new XMLHttpRequest();
            x.open('GET', 'jquery/showlog.aspx?logid=' + id);
            x.onload = function () { var l = JSON.parse(x.responseText); alert(l.Logcon); };
            x.send();
        }
        function dellog(data) {
            if (!confirm('确定删除吗？')) return;
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/Logdel.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { if (x.responseText == 'ok') location.reload(); else alert(x.responseText); };
            x.send(data);
        }
    </script>
</asp:Content>
