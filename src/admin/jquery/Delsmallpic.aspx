<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Delsmallpic" %><form id="form1" runat="server"></form>
