<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.ExceltoSqlserver" %><form id="form1" runat="server"></form>
