<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Qiclass" %><form id="form1" runat="server"></form>
