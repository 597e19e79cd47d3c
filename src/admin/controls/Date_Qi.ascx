<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Date_Qi" %>
<input type="text" name="qi_year" size="4" value="<%= Year > 0 ? Year.ToString() : "" %>" />年
<input type="text" name="qi_month" size="2" value="<%= Month > 0 ? Month.ToString() : "" %>" />月
<select name="qi_sel"><%= Issues() %></select>
