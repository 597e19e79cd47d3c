<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Newsmanage" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>版面内容管理</h3>
    <p><a href="Newsadd.aspx">添加稿件</a> | <uc:Date_Qi ID="Date_Qi1" runat="server" /> 标题：<input type="text" name="key" value="<%= HttpUtility.HtmlEncode(keyword) %>" />
        <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th></th><th>标题</th><th>分类</th><th>刊期</th><th>版面</th><th>点击</th><th>添加时间</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><input type="checkbox" name="newsid" value="<%# Eval("id") %>" /></td>
                    <td><a href="Newsedit.aspx?id=<%# Eval("id") %>&amp;fromurl=<%= Fromurl %>"><%# HttpUtility.HtmlEncode(leftmore(Eval("title").ToString(), 40)) %></a>
                        <%# Showmsg(Eval("infoid"), Eval("istj"), Eval("ispic"), Eval("tvurl")) %><%# Showfabu(Eval("iscms")) %></td>
                    <td><%# Classn(Convert.ToInt32(Eval("classid"))) %></td><td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td>
                    <td><%# Pagename(Convert.ToInt32(Eval("id"))) %></td><td><%# Eval("hits") %></td><td><%# Eval("addtime") %></td>
                    <td><a href="Newsedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗？');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><a href="javascript:void(0);" onclick="delchecked();">删除选中</a></p>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function delchecked() {
            var ids = [];
            document.querySelectorAll('input[name=newsid]:checked').forEach(function (c) { ids.push(c.value); });
            if (!ids.length || !confirm('确定删除选中的内容吗？')) return;
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/NewsDel.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { if (x.responseText == 'ok') location.reload(); else alert(x.responseText); };
            x.send('ids=' + ids.join(','));
        }
    </script>
</asp:Content>
