<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Corp" %><form id="form1" runat="server"></form>
