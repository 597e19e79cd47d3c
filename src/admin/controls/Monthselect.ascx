<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Monthselect" %>
<select name="<%= UniqueID %>"><% for (int m = 1; m <= 12; m++) { %><option value="<%= m %>"<%= m.ToString() == Month ? " selected=\"selected\"" : "" %>><%= m %></option><% } %></select>月
