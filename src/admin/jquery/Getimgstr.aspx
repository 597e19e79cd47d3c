<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Getimgstr" %><form id="form1" runat="server"></form>
