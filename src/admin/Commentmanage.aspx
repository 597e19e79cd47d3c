<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Commentmanage" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="controls/Date_Qi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>评论管理</h3>
    <p><uc:Date_Qi ID="Date_Qi1" runat="server" /> 评论人：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>评论人</th><th>评论</th><th>期次</th><th>版面</th><th>时间</th><th>状态</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("plsign") %></td><td><%# FeiShareLibrary.Fun.Textout(Eval("pldetail").ToString()) %><%# showreply((int)Eval("id")) %></td>
                    <td><%# Qiname((int)Eval("qiid")) %></td><td><%# Pagename((int)Eval("editionid")) %></td><td><%# Eval("addtime") %></td>
                    <td><select id="statustxt_<%# Eval("id") %>" name="statustxt_<%# Eval("id") %>"><%# Plstate(Eval("isshen")) %></select>
                        <input type="button" value="更新" onclick="pingstate(<%# Eval("id") %>);" /></td>
                    <td><a href="Commentp.aspx?id=<%# Eval("id") %>&amp;action=del" onclick="return confirm('确实要删除吗?');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function pingstate(id) {
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/plupdate.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { alert(x.responseText == 'ok' ? '状态已更新！' : x.responseText); };
            x.send('id=' + id + '&isshen=' + document.getElementById('statustxt_' + id).value);
        }
    </script>
</asp:Content>
