<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.City" %><form id="form1" runat="server"></form>
