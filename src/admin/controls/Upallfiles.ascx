<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upallfiles" %>
<span id="<%= Upid %>"><asp:TextBox ID="map_txt" runat="server" Width="300" /> <asp:FileUpload ID="map_file" runat="server" /> (<%= Extname %>)</span>
