<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Getadtypewidth" %><form id="form1" runat="server"></form>
