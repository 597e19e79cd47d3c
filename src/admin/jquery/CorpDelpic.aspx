<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.CorpDelpic" %><form id="form1" runat="server"></form>
