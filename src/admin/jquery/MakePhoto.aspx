<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.MakePhoto" %><form id="form1" runat="server"></form>
