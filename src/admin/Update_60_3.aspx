<%@ Page Language="C#" Inherits="Obvavo.admin.Update_60_3" %><form id="form1" runat="server"></form>
