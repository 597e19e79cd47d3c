<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.GetImgSize" %><form id="form1" runat="server"></form>
