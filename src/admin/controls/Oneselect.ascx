<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Oneselect" %>
<asp:DropDownList ID="select_txt" runat="server" />
