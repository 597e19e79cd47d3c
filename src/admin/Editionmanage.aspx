<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Editionmanage" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面管理</h3>
    <p><a href="Editionadd.aspx">添加版面</a> | <uc:Date_Qi ID="Date_Qi1" runat="server" />
        标题：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th></th><th>刊期</th><th>版号</th><th>版面</th><th>标题</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><input type="checkbox" name="editionids" value="<%# Eval("id") %>:<%# Eval("qiid") %>" /></td>
                    <td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td><td><%# Eval("numberid") %></td>
                    <td><%# Pagename(Convert.ToInt32(Eval("pageid")), Convert.ToInt32(Eval("ismany"))) %></td><td><%# leftmore(Eval("pagetitle").ToString(), 30) %></td>
                    <td><a href="Editionedit.aspx?id=<%# Eval("id") %>&amp;fromurl=<%= Fromurl %>">修改</a> <a href="Hotedit.aspx?id=<%# Eval("id") %>&amp;fromurl=<%= Fromurl %>">热区</a>
                        <a href="Editionedit.aspx?action=del&amp;id=<%# Eval("id") %>&amp;qiid=<%# Eval("qiid") %>" onclick="return confirm('确定删除吗？');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><a href="javascript:void(0);" onclick="delchecked();">删除选中</a></p>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function delchecked() {
            var ids = Array.prototype.map.call(document.querySelectorAll('input[name=editionids]:checked'), function (c) { return c.value; }).join(',');
            if (!ids || !confirm('确定删除选中的版面吗？')) return;
            postjson('jquery/EditionDel.aspx', { ids: ids }, function (r) { if (r == 'ok') location.reload(); else alert(r); });
        }
    </script>
</asp:Content>
