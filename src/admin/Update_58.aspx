<%@ Page Language="C#" Inherits="Obvavo.admin.Update_58" %><form id="form1" runat="server"></form>
