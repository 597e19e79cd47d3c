<%@ Page Language="C#" Inherits="Obvavo.admin.Update_55_2" %><form id="form1" runat="server"></form>
