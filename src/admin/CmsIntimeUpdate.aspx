<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.CmsIntimeUpdate" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server"><asp:Literal ID="Literal1" runat="server" /></asp:Content>
