<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Webimage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Literal ID="Literal1" runat="server" /></h3>
    <p>目录或JPG图片：<input type="text" name="webdir_txt" id="webdir_txt" size="50" /> <a href="javascript:void(0);" onclick="window.open('DirBrowse.aspx?n=webdir_txt','dir','width=600,height=500');">选择</a>（站点下的路径，如 <%= FeiShareLibrary.Fun.Savedata %>/upfile）</p>
    <p>压缩质量：<asp:TextBox ID="qualitynum_txt" runat="server" Text="92" Width="50" /> 最大宽度：<asp:TextBox ID="imgwidth_txt" runat="server" Text="1800" Width="60" />（不小于1800）</p>
    <p><asp:Literal ID="lasttime_txt" runat="server" /></p>
    <p><asp:Button ID="Add" runat="server" Text="优化图片" OnClick="Edit_Click" /></p>
    <asp:Literal ID="Literal2" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
</asp:Content>
