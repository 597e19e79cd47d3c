<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.ExceltoImport" %><form id="form1" runat="server"></form>
