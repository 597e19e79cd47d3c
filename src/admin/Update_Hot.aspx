<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Hot" %><form id="form1" runat="server"></form>
