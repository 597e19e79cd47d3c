<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Date_Qi" %>
<select name="qi_year"><%= Yearoptions() %></select>
<select name="qi_month"><%= Monthoptions() %></select>
<select name="qi_sel"><%= Qioptions() %></select>
<% if (Isnews == 1) { %>
<select name="eachpage"><%= Pageoptions() %></select>
<input type="hidden" name="pagevalue" id="pagevalue" value="<%= Editionid ?? "0" %>" />
<% } %>
