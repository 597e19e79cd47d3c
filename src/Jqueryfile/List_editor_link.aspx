<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.List_editor_link" %><form id="form1" runat="server"></form>
