<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Useredit" %>
<%@ Register TagPrefix="uc" TagName="Areaclass" Src="controls/Areaclass.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="controls/Upsmall.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>用户名：<asp:TextBox ID="user_en_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="user_en_txt" ErrorMessage="用户名不能为空" Display="None" /></p>
    <p>新密码：<asp:TextBox ID="user_pwd_txt" runat="server" TextMode="Password" /> (不改请留空)
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="user_pwd_txt" ErrorMessage="密码不能为空" Display="None" />
        <asp:CustomValidator ID="CustomValidator2" runat="server" ControlToValidate="user_pwd_txt" ErrorMessage="密码格式不对" Display="None" /></p>
    <p>确认密码：<asp:TextBox ID="user_pwdI_txt" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="user_pwdI_txt" ErrorMessage="确认密码不能为空" Display="None" />
        <asp:CustomValidator ID="Customvalidator4" runat="server" ControlToValidate="user_pwdI_txt" ClientValidationFunction="samepass" ErrorMessage="两次密码不一致" Display="None" /></p>
    <p>密码问题：<asp:TextBox ID="user_que_txt" runat="server" /> 答案：<asp:TextBox ID="user_ans_txt" runat="server" /></p>
    <p>级别：<asp:DropDownList ID="jbid_txt" runat="server" />
        状态：<asp:DropDownList ID="user_state_txt" runat="server"><asp:ListItem Value="1">正常</asp:ListItem><asp:ListItem Value="0">锁定</asp:ListItem></asp:DropDownList></p>
    <p>昵称：<asp:TextBox ID="usernick_txt" runat="server" /> 姓名：<asp:TextBox ID="realname_txt" runat="server" /></p>
    <p>性别：<input type="radio" name="sex" value="0"<%= userreg.Sex == 0 ? " checked=\"checked\"" : "" %> />保密 <input type="radio" name="sex" value="1"<%= userreg.Sex == 1 ? " checked=\"checked\"" : "" %> />男
        <input type="radio" name="sex" value="2"<%= userreg.Sex == 2 ? " checked=\"checked\"" : "" %> />女
        生日：<input type="text" name="birthday" value="<%= userreg.Birthday > DateTime.MinValue ? userreg.Birthday.ToString("yyyy-MM-dd") : "" %>" /></p>
    <p>行业：<select name="industry"><% string[] hy = { "请选择", "政府机关", "教育", "传媒", "企业", "其他" }; for (int i = 0; i < hy.Length; i++) { %><option value="<%= i %>"<%= userreg.Hangye == i ? " selected=\"selected\"" : "" %>><%= hy[i] %></option><% } %></select>
        职务：<input type="text" name="post" value="<%= HttpUtility.HtmlAttributeEncode(userreg.Zhiwu) %>" />
        学历：<select name="degree"><% foreach (string xl in new[] { "", "高中", "大专", "本科", "硕士", "博士" }) { %><option value="<%= xl %>"<%= userreg.Xueli == xl ? " selected=\"selected\"" : "" %>><%= xl == "" ? "请选择" : xl %></option><% } %></select></p>
    <p>地区：<uc:Areaclass ID="Areaclass1" runat="server" /></p>
    <p>身份证：<asp:TextBox ID="usersfz_txt" runat="server" /> 联系人：<asp:TextBox ID="contact_txt" runat="server" /></p>
    <p>邮箱：<asp:TextBox ID="email_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="email_txt" ErrorMessage="邮箱不能为空" Display="None" /></p>
    <p>电话：<asp:TextBox ID="tel_txt" runat="server" /> 传真：<asp:TextBox ID="fax_txt" runat="server" /> 手机：<asp:TextBox ID="mobile_txt" runat="server" /></p>
    <p>地址：<asp:TextBox ID="address_txt" runat="server" Width="300" /> 邮编：<asp:TextBox ID="postcode_txt" runat="server" /></p>
    <p>QQ：<asp:TextBox ID="userqq_txt" runat="server" /> 网址：<asp:TextBox ID="userweb_txt" runat="server" /></p>
    <p>头像：<uc:Upsmall ID="Upsmall1" runat="server" /></p>
    <p>订阅套餐：<% foreach (Mvcmode.E_package pk in packagelist) { %><%= pk.Pname %> <% } %>
        <asp:CheckBox ID="isclear" runat="server" Text="清除套餐" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <asp:HiddenField ID="userid_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
