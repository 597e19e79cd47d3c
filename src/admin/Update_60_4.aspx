<%@ Page Language="C#" Inherits="Obvavo.admin.Update_60_4" %><form id="form1" runat="server"></form>
