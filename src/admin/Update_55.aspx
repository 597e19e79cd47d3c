<%@ Page Language="C#" Inherits="Obvavo.admin.Update_55" %><form id="form1" runat="server"></form>
