<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.MakeqiPhoto" %><form id="form1" runat="server"></form>
