<%@ Page Language="C#" Inherits="Obvavo.admin.Update_60_5" %><form id="form1" runat="server"></form>
