<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Corpadd" %>
<%@ Register TagPrefix="uc" TagName="tinyMCE" Src="controls/tinyMCE.ascx" %>
<%@ Register TagPrefix="uc" TagName="CorpUpcon" Src="controls/CorpUpcon.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Uponenopostpic" Src="controls/Uponenopostpic.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>上级栏目：<asp:DropDownList ID="parentid_txt" runat="server" /> <asp:Literal ID="show_txt" runat="server" /></p>
    <p>栏目名称：<asp:TextBox ID="classname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="classname_txt" ErrorMessage="栏目名称不能为空" Display="None" /></p>
    <p>英文名（网址 about/英文名）：<asp:TextBox ID="classen_txt" runat="server" /></p>
    <p>关键字：<asp:TextBox ID="classkey_txt" runat="server" Width="300" /></p>
    <p>描述：<asp:TextBox ID="classdes_txt" runat="server" Width="300" /></p>
    <p>内容：<br /><uc:tinyMCE ID="content_txt" runat="server" /></p>
    <p>图片：<uc:CorpUpcon ID="Up1" runat="server" /></p>
    <p><asp:CheckBox ID="isrefer_txt" runat="server" Text="链接到网址" /> <input type="text" id="referurl_txt" runat="server" /></p>
    <p>地图图片：<uc:Upmappic ID="Upmappic1" runat="server" /></p>
    <p>栏目图片：<uc:Uponenopostpic ID="Uponepic1" runat="server" /></p>
    <p>排序：<asp:TextBox ID="sortid_txt" runat="server" Width="50" /></p>
    <asp:HiddenField ID="depth_txt" runat="server" />
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /> <asp:Button ID="Edit" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
