<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.MakePagemap" %><form id="form1" runat="server"></form>
