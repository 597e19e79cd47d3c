<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.GetFileSize" %><form id="form1" runat="server"></form>
