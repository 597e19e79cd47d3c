<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Uponenopostpic" %>
<asp:TextBox ID="picurl_txt" runat="server" Width="300" /> <asp:FileUpload ID="picurl_file" runat="server" />
