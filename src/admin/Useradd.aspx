<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Useradd" %>
<%@ Register TagPrefix="uc" TagName="Areaclass" Src="controls/Areaclass.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="controls/Upsmall.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>用户名：<asp:TextBox ID="user_en_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="user_en_txt" ErrorMessage="用户名不能为空" Display="None" /></p>
    <p>密码：<asp:TextBox ID="user_pwd_txt" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="user_pwd_txt" ErrorMessage="密码不能为空" Display="None" />
        <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="user_pwd_txt" ErrorMessage="密码格式不对" Display="None" /></p>
    <p>确认密码：<asp:TextBox ID="user_pwdI_txt" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="user_pwdI_txt" ErrorMessage="确认密码不能为空" Display="None" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="user_pwdI_txt" ControlToCompare="user_pwd_txt" ErrorMessage="两次密码不一致" Display="None" />
        <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="user_pwdI_txt" Display="None" /></p>
    <p>密码问题：<asp:TextBox ID="user_que_txt" runat="server" /> 答案：<asp:TextBox ID="user_ans_txt" runat="server" /></p>
    <p>级别：<asp:DropDownList ID="jbid_txt" runat="server" /></p>
    <p>昵称：<asp:TextBox ID="usernick_txt" runat="server" /> 姓名：<asp:TextBox ID="realname_txt" runat="server" /></p>
    <p>性别：<input type="radio" name="sex" value="0" checked="checked" />保密 <input type="radio" name="sex" value="1" />男 <input type="radio" name="sex" value="2" />女
        生日：<input type="text" name="birthday" value="" /></p>
    <p>行业：<select name="industry"><option value="0">请选择</option><option value="1">政府机关</option><option value="2">教育</option><option value="3">传媒</option><option value="4">企业</option><option value="5">其他</option></select>
        职务：<input type="text" name="post" value="" />
        学历：<select name="degree"><option value="">请选择</option><option>高中</option><option>大专</option><option>本科</option><option>硕士</option><option>博士</option></select></p>
    <p>地区：<uc:Areaclass ID="Areaclass1" runat="server" /></p>
    <p>身份证：<asp:TextBox ID="usersfz_txt" runat="server" /> 联系人：<asp:TextBox ID="contact_txt" runat="server" /></p>
    <p>邮箱：<asp:TextBox ID="email_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="email_txt" ErrorMessage="邮箱不能为空" Display="None" /></p>
    <p>电话：<asp:TextBox ID="tel_txt" runat="server" /> 传真：<asp:TextBox ID="fax_txt" runat="server" /> 手机：<asp:TextBox ID="mobile_txt" runat="server" /></p>
    <p>地址：<asp:TextBox ID="address_txt" runat="server" Width="300" /> 邮编：<asp:TextBox ID="postcode_txt" runat="server" /></p>
    <p>QQ：<asp:TextBox ID="userqq_txt" runat="server" /> 网址：<asp:TextBox ID="userweb_txt" runat="server" /></p>
    <p>头像：<uc:Upsmall ID="Upsmall1" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
