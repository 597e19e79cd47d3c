<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Excelmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>EXCEL数据管理</h3>
    <p><a href="Exceladd.aspx">添加EXCEL数据文件</a> | <a href="Excelexport.aspx">导出刊期内容</a></p>
    <table>
        <tr><th>名称</th><th>数据表</th><th>状态</th><th>时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# HttpUtility.HtmlEncode(Eval("excelname")) %></td><td><%# Eval("tablename") %></td>
                    <td><%# imgshow(Eval("excelfile"), Eval("isdata"), Eval("isimport"), Eval("exceltype"), Eval("excelname")) %></td><td><%# Eval("addtime") %></td>
                    <td><%# edit(Eval("id"), Eval("exceltype")) %>
                        <a href="javascript:void(0);" onclick="run('ExceltoSqlserver.aspx', <%# Eval("id") %>);">入库</a>
                        <a href="javascript:void(0);" onclick="run('ExceltoImport.aspx', <%# Eval("id") %>);">导入内容</a>
                        <a href="Exceledit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗？');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function run(page, id) {
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/' + page);
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { alert(JSON.parse(x.responseText).msg); location.reload(); };
            x.send('id=' + id);
        }
    </script>
</asp:Content>
