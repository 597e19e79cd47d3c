<%@ Page Language="C#" Inherits="Obvavo.admin.Update_63_2" %><form id="form1" runat="server"></form>
