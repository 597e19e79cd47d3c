<%@ Page Language="C#" Inherits="Obvavo.admin.login.CheckCode" %><form id="form1" runat="server"></form>
