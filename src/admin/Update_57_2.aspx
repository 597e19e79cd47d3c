<%@ Page Language="C#" Inherits="Obvavo.admin.Update_57_2" %><form id="form1" runat="server"></form>
