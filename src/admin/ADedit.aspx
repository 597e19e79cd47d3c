<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.ADedit" %>
<%@ Register TagPrefix="uc" TagName="Upsmall" Src="controls/Upsmall.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>广告名称：<asp:TextBox ID="adtitle_txt" runat="server" Width="300" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="adtitle_txt" ErrorMessage="广告名称不能为空" Display="None" /></p>
    <p>说明：<asp:TextBox ID="addes_txt" runat="server" Width="300" /></p>
    <p>广告位置：<asp:DropDownList ID="typeid_txt" runat="server" onchange="adtype(this.value);" /> <asp:Literal ID="typedes_txt" runat="server" /></p>
    <p>宽：<asp:TextBox ID="adwidth_txt" runat="server" Width="60" /> px
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="adwidth_txt" ErrorMessage="宽度不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="adwidth_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="宽度应为整数" Display="None" />
        高：<asp:TextBox ID="adheight_txt" runat="server" Width="60" /> px
        <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="adheight_txt" ErrorMessage="高度不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="adheight_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="高度应为整数" Display="None" /></p>
    <p>链接：<asp:TextBox ID="adlink_txt" runat="server" Width="300" /></p>
    <p>图片或动画：<uc:Upsmall ID="Upsmall1" runat="server" /></p>
    <asp:HiddenField ID="action_txt" runat="server" />
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="修改" OnClick="Edit_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <script type="text/javascript">
        function adtype(id) {
            var x = new XMLHttpRequest();
            x.open("POST", "jquery/Getadtypewidth.aspx");
            x.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            x.onload = function () {
                var wh = x.responseText.split(",");
                document.getElementById("<%= adwidth_txt.ClientID %>").value = wh[0];
                document.getElementById("<%= adheight_txt.ClientID %>").value = wh[1];
            };
            x.send("type=" + id);
        }
    </script>
</asp:Content>
