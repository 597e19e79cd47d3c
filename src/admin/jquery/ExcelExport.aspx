<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.ExcelExport" %><form id="form1" runat="server"></form>
