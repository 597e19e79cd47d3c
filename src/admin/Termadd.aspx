<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Termadd" %>
<%@ Register TagPrefix="uc" TagName="Yearselect" Src="~/admin/controls/Yearselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Monthselect" Src="~/admin/controls/Monthselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Dayselect" Src="~/admin/controls/Dayselect.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upmappic" Src="~/admin/controls/Upmappic.ascx" %>
<%@ Register TagPrefix="uc" TagName="Upqipdf" Src="~/admin/controls/Upqipdf.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>开始日期：<asp:TextBox ID="startdate_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="startdate_txt" ErrorMessage="开始日期不能为空" Display="None" /></p>
    <p>结束日期：<asp:TextBox ID="enddate_txt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="enddate_txt" ErrorMessage="结束日期不能为空" Display="None" /></p>
    <p>总期数：<asp:TextBox ID="totalqi_txt" runat="server" Width="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="totalqi_txt" ErrorMessage="总期数不能为空" Display="None" />
        <asp:CompareValidator ID="comparevalidator2" runat="server" ControlToValidate="totalqi_txt" Operator="DataTypeCheck" Type="Integer" ErrorMessage="总期数必须是数字" Display="None" />
        年期数：<asp:TextBox ID="y_qi_txt" runat="server" Width="60" /></p>
    <p>出版日期：<uc:Yearselect ID="year_txt" runat="server" /> <uc:Monthselect ID="month_txt" runat="server" /> <uc:Dayselect ID="day_txt" runat="server" /></p>
    <p><asp:CheckBox ID="isshow_txt" runat="server" Text="显示" Checked="true" /></p>
    <p>刊期名称：<asp:TextBox ID="qiname_txt" runat="server" /></p>
    <p>刊期图片：<uc:Upmappic ID="Upmappic1" runat="server" /></p>
    <p>刊期链接：<asp:TextBox ID="qilink_txt" runat="server" /></p>
    <p>下载图片：<label><input type="radio" name="downpic" value="0" checked="checked" />无</label>
        <label><input type="radio" name="downpic" value="1" />服务器文件</label> <input type="text" name="downpic_txt2" id="downpic_txt2" />
        <a href="javascript:void(0);" onclick="window.open('FileBrowse.aspx?n=downpic_txt2','browse','width=640,height=480');">浏览</a>
        <label><input type="radio" name="downpic" value="2" />远程地址</label> <input type="text" name="downpicurl_txt" /></p>
    <p>下载PDF：<label><input type="radio" name="downpdf" value="0" checked="checked" />上传</label> <uc:Upqipdf ID="downpdf_txt" runat="server" /><br />
        <label><input type="radio" name="downpdf" value="1" />服务器文件</label> <input type="text" name="downpdf_txt2" id="downpdf_txt2" />
        <a href="javascript:void(0);" onclick="window.open('FileBrowse.aspx?n=downpdf_txt2','browse','width=640,height=480');">浏览</a>
        <label><input type="radio" name="downpdf" value="2" />远程地址</label> <input type="text" name="downpdfurl_txt" /></p>
    <asp:HiddenField ID="id_txt" runat="server" />
    <p><asp:Button ID="Add" runat="server" Text="添加" OnClick="Add_Click" /></p>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
