<%@ Page Language="C#" Inherits="Obvavo.admin.test" %><form id="form1" runat="server"></form>
