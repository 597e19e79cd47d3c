<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upsmall" %>
<asp:TextBox ID="picsmall_txt" runat="server" Width="300" /> <asp:FileUpload ID="picsmall_file" runat="server" />
