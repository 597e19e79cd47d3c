<%@ Page Language="C#" Inherits="Obvavo.admin.PdfText" %><form id="form1" runat="server"></form>
