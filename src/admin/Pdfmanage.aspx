<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Pdfmanage" %>
<%@ Register TagPrefix="uc" TagName="Date_Qi" Src="~/admin/controls/Date_Qi.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>PDF管理</h3>
    <p><a href="Pdfadd.aspx">PDF任务添加</a> | <uc:Date_Qi ID="Date_Qi1" runat="server" />
        名称：<input type="text" name="key" value="<%= HttpUtility.HtmlAttributeEncode(keyword) %>" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>任务</th><th>刊期</th><th>状态</th><th>添加时间</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# leftmore(Eval("pname").ToString(), 30) %></td><td><%# Qiname(Convert.ToInt32(Eval("qiid"))) %></td>
                    <td><%# Isext(Eval("isextract"), Eval("id")) %></td><td><%# Eval("addtime") %></td>
                    <td><a href="pdftext.aspx?id=<%# Eval("id") %>" target="_blank"<%# Isextsee(Eval("isextract")) %>>查看文本</a> <a href="Pdfedit.aspx?id=<%# Eval("id") %>">修改</a>
                        <a href="Pdfedit.aspx?action=del&amp;id=<%# Eval("id") %>" onclick="return confirm('确定删除吗？');">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        /* Extracts a task's text and pictures (jquery/pdfprocess; it takes a while). */
        function pdfprocess(link, id) {
            link.innerHTML = '处理中…';
            postjson('jquery/pdfprocess.aspx', { pdfid: id }, function (r) { if (r == 'ok') location.reload(); else { link.innerHTML = '马上处理'; alert('处理失败！'); } });
        }
    </script>
</asp:Content>
