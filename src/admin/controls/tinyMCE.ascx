<%@ Control Language="C#" Inherits="Obvavo.admin.tinyMCE" %>
<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" />
