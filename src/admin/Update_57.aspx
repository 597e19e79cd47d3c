<%@ Page Language="C#" Inherits="Obvavo.admin.Update_57" %><form id="form1" runat="server"></form>
