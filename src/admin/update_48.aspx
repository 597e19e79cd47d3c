<%@ Page Language="C#" Inherits="Obvavo.admin.Update_48" %><form id="form1" runat="server"></form>
