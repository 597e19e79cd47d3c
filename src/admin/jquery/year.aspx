<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Year" %><form id="form1" runat="server"></form>
