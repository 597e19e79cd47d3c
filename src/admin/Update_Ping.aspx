<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Ping" %><form id="form1" runat="server"></form>
