<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Content" %><form id="form1" runat="server"></form>
