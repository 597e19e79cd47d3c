<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Showlog" %><form id="form1" runat="server"></form>
