<%@ Page Language="C#" Inherits="Obvavo.admin.Update_56" %><form id="form1" runat="server"></form>
