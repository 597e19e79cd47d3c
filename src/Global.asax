<%@ Application Inherits="Obvavo.MvcApplication" Language="C#" %>
