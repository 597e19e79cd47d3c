<%@ Control Language="C#" Inherits="Obvavo.admin.Ueditor" %>
<asp:HiddenField ID="editorname" runat="server" Value="txtContent" />
<textarea name="txtContent" rows="20" style="width:99%"><%= HttpUtility.HtmlEncode(Text) %></textarea>
