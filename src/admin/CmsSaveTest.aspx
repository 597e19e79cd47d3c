<%@ Page Language="C#" Inherits="Obvavo.admin.CmsSaveTest" %><form id="form1" runat="server"></form>
