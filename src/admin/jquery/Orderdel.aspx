<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Orderdel" %><form id="form1" runat="server"></form>
