<%@ Page Language="C#" Inherits="Obvavo.admin.Update_60" %><form id="form1" runat="server"></form>
