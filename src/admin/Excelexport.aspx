<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Excelexport" %>
<%@ Register TagPrefix="uc" TagName="Date_Month" Src="~/admin/controls/Date_Month.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>导出刊期内容到EXCEL</h3>
    <p><uc:Date_Month ID="Date_Month1" runat="server" /> <asp:Button ID="Search1" runat="server" Text="查询" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>总期数</th><th>出版日期</th><th>状态</th><th>目录</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td>第<%# Eval("totalqi") %>期</td><td><%# Cndate(Eval("issuedate")) %></td><td><%# State(Eval("isshow")) %></td><td><%# Qiclass(Eval("id")) %></td>
                    <td><a href="javascript:void(0);" onclick="exportqi(<%# Eval("id") %>);">导出</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function exportqi(id) {
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/ExcelExport.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { alert(JSON.parse(x.responseText).msg); };
            x.send('muban=1&qiid=' + id);
        }
    </script>
</asp:Content>
