<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Pageclass" %><form id="form1" runat="server"></form>
