<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.List_editor" %><form id="form1" runat="server"></form>
