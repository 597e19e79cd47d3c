<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upallfiles" %>
<asp:TextBox ID="map_txt" runat="server" Width="300" /> <asp:FileUpload ID="map_file" runat="server" /> (<%= Extname %>)
