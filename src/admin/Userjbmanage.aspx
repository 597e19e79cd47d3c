<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Userjbmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>会员级别</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="jbname" HeaderText="级别名称" />
            <asp:CheckBoxField DataField="haoadd" HeaderText="增加" />
            <asp:CheckBoxField DataField="haoedit" HeaderText="修改" />
            <asp:CheckBoxField DataField="haodel" HeaderText="删除" />
            <asp:CheckBoxField DataField="haomove" HeaderText="转移" />
            <asp:CheckBoxField DataField="haofp" HeaderText="分配" />
            <asp:CheckBoxField DataField="ismanage" HeaderText="管理" />
            <asp:CheckBoxField DataField="delmanage" HeaderText="删除管理" />
            <asp:CommandField ShowEditButton="true" EditText="修改" ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" CausesValidation="false" /></p>
    <h4><span id="Label1" runat="server">添加级别</span><span id="Label2" runat="server">修改级别</span></h4>
    <p>级别名称：<asp:TextBox ID="jbname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="jbname_txt" ErrorMessage="级别名称不能为空" Display="None" /></p>
    <p>
        <asp:CheckBox ID="haoadd_txt" runat="server" Text="增加" />
        <asp:CheckBox ID="haoedit_txt" runat="server" Text="修改" />
        <asp:CheckBox ID="haodel_txt" runat="server" Text="删除" />
        <asp:CheckBox ID="haomove_txt" runat="server" Text="转移" />
        <asp:CheckBox ID="haofp_txt" runat="server" Text="分配" />
        <asp:CheckBox ID="ismanage_txt" runat="server" Text="管理" />
        <asp:CheckBox ID="delmanage_txt" runat="server" Text="删除管理" />
    </p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
