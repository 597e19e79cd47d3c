<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Infopicupdate" %><form id="form1" runat="server"></form>
