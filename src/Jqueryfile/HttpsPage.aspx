<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.HttpsPage" %>
