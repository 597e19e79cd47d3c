<%@ Page Language="C#" Inherits="Obvavo.admin.Update_50" %><form id="form1" runat="server"></form>
