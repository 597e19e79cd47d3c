<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Logdel" %><form id="form1" runat="server"></form>
