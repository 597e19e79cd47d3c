<%@ Page Language="C#" Inherits="Obvavo.admin.Update_Href" %><form id="form1" runat="server"></form>
