<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Class_elecbak" %><form id="form1" runat="server"></form>
