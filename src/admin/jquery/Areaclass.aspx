<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Areaclass" %><form id="form1" runat="server"></form>
