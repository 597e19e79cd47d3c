<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Olddata" %><form id="form1" runat="server"></form>
