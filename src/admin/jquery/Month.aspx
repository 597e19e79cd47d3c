<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Month" %><form id="form1" runat="server"></form>
