<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.SessionEmpty" %><form id="form1" runat="server"></form>
