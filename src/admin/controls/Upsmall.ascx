<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upsmall" %>
<asp:TextBox ID="picsmall_txt" runat="server" Width="300" /> <asp:FileUpload ID="picsmall_file" runat="server" />
<% if (picsmall_txt.Text != "") { %><a href="<%= Webd + picsmall_txt.Text %>" target="_blank">查看</a><% } %>
