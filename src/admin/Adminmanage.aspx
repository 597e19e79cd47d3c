<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Adminmanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>管理员管理</h3>
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="id" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="haopage" OnRowEditing="haoedit" OnRowDeleting="Haodel">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="编号" />
            <asp:BoundField DataField="adminuser" HeaderText="用户名" />
            <asp:BoundField DataField="adminname" HeaderText="姓名" />
            <asp:BoundField DataField="lasttime" HeaderText="最后登录" />
            <asp:CommandField ShowEditButton="true" EditText="修改" ShowDeleteButton="true" DeleteText="删除" />
        </Columns>
    </asp:GridView>
    <p><asp:Label ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" CausesValidation="false" /></p>
    <h4><span id="Label1" runat="server">添加管理员</span><span id="Label2" runat="server">修改管理员</span></h4>
    <p>用户名：<asp:TextBox ID="adminuser_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="adminuser_txt" ErrorMessage="用户名不能为空" Display="None" /></p>
    <p>姓名：<asp:TextBox ID="adminname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="adminname_txt" ErrorMessage="姓名不能为空" Display="None" /></p>
    <p>密码：<asp:TextBox ID="adminpass_txt" runat="server" TextMode="Password" CssClass="md5pass" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adminpass_txt" ErrorMessage="密码不能为空" Display="None" />
        <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="adminpass_txt" Display="None" />
        <asp:CustomValidator ID="CustomValidatoredit" runat="server" ControlToValidate="adminpass_txt" Display="None" /></p>
    <p>确认密码：<asp:TextBox ID="adminpassI_txt" runat="server" TextMode="Password" CssClass="md5pass" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="adminpassI_txt" ErrorMessage="确认密码不能为空" Display="None" />
        <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="adminpassI_txt" ClientValidationFunction="samepass" ErrorMessage="两次密码不一致" Display="None" /></p>
    <p>管理级别：<asp:DropDownList ID="jbid_txt" runat="server" /></p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
