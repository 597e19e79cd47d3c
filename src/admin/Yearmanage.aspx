<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Yearmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>年份管理</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="years" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="years" HeaderText="年份" />
            <asp:CommandField ShowEditButton="true" EditText="修改" ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" CausesValidation="false" /></p>
    <h4><span id="Label1" runat="server">添加年份</span><span id="Label2" runat="server">修改年份</span></h4>
    <p>年份：<asp:TextBox ID="years_txt" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="years_txt" ErrorMessage="年份不能为空" Display="None" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator7" runat="server" ControlToValidate="years_txt" ValidationExpression="\d{4}" ErrorMessage="年份为四位数字" Display="None" /></p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
