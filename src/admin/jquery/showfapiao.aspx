<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Showfapiao" %><form id="form1" runat="server"></form>
