<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Packageadd" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>套餐名称：<asp:TextBox ID="pname_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="pname_txt" ErrorMessage="套餐名称不能为空" Display="None" /></p>
    <p>价格：<asp:TextBox ID="pfee_txt" runat="server" Width="80" /> 元
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="pfee_txt" ErrorMessage="价格不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator3" runat="server" ControlToValidate="pfee_txt" Operator="DataTypeCheck" Type="Double" ErrorMessage="价格应为数字" Display="None" /></p>
    <p>说明：<asp:TextBox ID="pdes_txt" runat="server" Width="400" /></p>
    <p>固定日期：<asp:TextBox ID="startdate_txt" runat="server" /> 至 <asp:TextBox ID="enddate_txt" runat="server" /> (留空则按天数)</p>
    <p>可读往期：<asp:TextBox ID="daypre_txt" runat="server" Width="50" /> 天 说明：<input type="text" name="daypredes_txt" value="" />
        <asp:CompareValidator ID="comparevalidator1" runat="server" ControlToValidate="daypre_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="天数应为整数" Display="None" /></p>
    <p>订阅天数：<asp:TextBox ID="daynext_txt" runat="server" Width="50" /> 天 说明：<input type="text" name="daynextdes_txt" value="" />
        <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="daynext_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="天数应为整数" Display="None" /></p>
    <p>排序：<asp:TextBox ID="sortid_txt" runat="server" Width="50" /></p>
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
