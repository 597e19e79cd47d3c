<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Dayselect" %>
<select name="<%= UniqueID %>"><% for (int d = 1; d <= 31; d++) { %><option value="<%= d %>"<%= d.ToString() == Day ? " selected=\"selected\"" : "" %>><%= d %></option><% } %></select>日
