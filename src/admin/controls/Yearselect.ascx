<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Yearselect" %>
<select name="<%= UniqueID %>"><%= Options() %></select>年
