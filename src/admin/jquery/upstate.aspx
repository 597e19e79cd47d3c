<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Upstate" %><form id="form1" runat="server"></form>
