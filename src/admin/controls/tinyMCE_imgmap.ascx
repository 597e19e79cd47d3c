<%@ Control Language="C#" Inherits="Obvavo.admin.tinyMCE_imgmap" %>
<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="20" />
