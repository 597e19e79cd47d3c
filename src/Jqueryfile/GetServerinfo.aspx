<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.GetServerInfo" %>
