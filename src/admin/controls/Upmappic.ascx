<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upmappic" %>
<asp:TextBox ID="map_txt" runat="server" Width="300" /> <asp:FileUpload ID="map_file" runat="server" />
<% if (map_txt.Text != "") { %><br /><img src="<%= Webd + map_txt.Text %>" width="<%= Width %>" alt="" /><% } %>
