<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Plupdate" %><form id="form1" runat="server"></form>
