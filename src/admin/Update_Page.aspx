<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Page" %><form id="form1" runat="server"></form>
