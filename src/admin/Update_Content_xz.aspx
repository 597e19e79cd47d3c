<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Content_xz" %><form id="form1" runat="server"></form>
