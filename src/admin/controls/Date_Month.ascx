<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Date_Month" %>
<select name="qi_year"><option value="">年份</option><% foreach (System.Data.DataRow r in FeiShareLibrary.DB.ExecuteReader("select cyear from e_allyear order by cyear desc", null).Rows) { %><option value="<%= r[0] %>"<%= r[0].ToString() == Year.ToString() ? " selected=\"selected\"" : "" %>><%= r[0] %></option><% } %></select>
<select name="qi_month"><option value="">月份</option><% for (int m = 1; m <= 12; m++) { %><option value="<%= m %>"<%= m == Month ? " selected=\"selected\"" : "" %>><%= m %></option><% } %></select>
