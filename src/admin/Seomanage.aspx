<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Seomanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>SEO设置</h3>
    <asp:Literal ID="msg1" runat="server" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:TemplateField HeaderText="页面"><ItemTemplate><%# Classn(Eval("classid").ToString()) %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="keywords" HeaderText="关键字" />
            <asp:BoundField DataField="description" HeaderText="描述" />
            <asp:CommandField ShowEditButton="true" EditText="修改" ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" CausesValidation="false" /></p>
    <h4><span id="Label1" runat="server">添加标题信息</span><span id="Label2" runat="server">修改标题信息</span></h4>
    <p>页面：<asp:DropDownList ID="classid_txt" runat="server"><asp:ListItem Value="1">首页信息</asp:ListItem><asp:ListItem Value="2">内页信息</asp:ListItem></asp:DropDownList></p>
    <p>标题：<asp:TextBox ID="title_txt" runat="server" Width="400" /> (须含授权的报刊名称)</p>
    <p>关键字：<asp:TextBox ID="keywords_txt" runat="server" Width="400" /></p>
    <p>描述：<asp:TextBox ID="description_txt" runat="server" Width="400" /></p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
