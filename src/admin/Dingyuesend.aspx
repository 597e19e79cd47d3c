<%@ Page Language="C#" Inherits="Obvavo.admin.Dingyuesend" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>批量发送邮件</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Literal ID="Literal1" runat="server" /></h3>
        <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" OnPageIndexChanged="haopage">
            <Columns>
                <asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="radio" name="mainbody" value="<%# Eval("id") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:BoundColumn DataField="title" HeaderText="标题" />
                <asp:BoundColumn DataField="fromemail" HeaderText="发件人" />
                <asp:BoundColumn DataField="addtime" HeaderText="时间" />
                <asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# nouse_BindGrid(Eval("issend")) %></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
        <p>发送范围：<select name="mailselect"><option value="<%= isall == 1 ? 1 : 0 %>"><%= isall == 1 ? "所有有效订阅地址" : "发送队列中的地址" %></option>
            <option value="<%= isall == 1 ? 0 : 1 %>"><%= isall == 1 ? "发送队列中的地址" : "所有有效订阅地址" %></option></select>
            <input type="checkbox" name="send" value="1" /> 从上次中断处续发</p>
        <asp:HiddenField ID="action_txt" runat="server" />
        <asp:HiddenField ID="id_txt" runat="server" />
        <asp:HiddenField ID="fromrefer" runat="server" />
        <asp:HiddenField ID="smtpemail_txt" runat="server" />
        <asp:HiddenField ID="smtppass_txt" runat="server" />
        <asp:HiddenField ID="smtpserver_txt" runat="server" />
        <p><asp:Button ID="Add" runat="server" Text="开始发送" OnClick="Edit_Click" /></p>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    </form>
</body>
</html>
