<%@ Page Language="C#" Inherits="Obvavo.admin.jquery.Eachqipage" %><form id="form1" runat="server"></form>
