<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="FeiShareLibrary" %>
<% DateTime d = Fun.Totime(Convert.ToString(ViewData["issuedate"]));
   if (d == DateTime.MinValue) d = DateTime.Now;
   DateTime first = new DateTime(d.Year, d.Month, 1);
   List<string> days = new List<string>(Convert.ToString(ViewData["days"]).Split(','));
   DateTime min = Fun.Totime(Convert.ToString(ViewData["minissuedate"])), max = Fun.Totime(Convert.ToString(ViewData["maxissuedate"]));
   string nav = ViewData["Webd"] + "userinc/" + ViewContext.RouteData.Values["action"] + "?idate="; %>
<table class="calendar">
<caption>
<% if (min < first) { %><a href="<%= nav + first.AddMonths(-1).ToString("yyyy/M/d") %>">&lt;</a><% } %>
<%= first.ToString("yyyy年M月") %>
<% if (max >= first.AddMonths(1)) { %><a href="<%= nav + first.AddMonths(1).ToString("yyyy/M/d") %>">&gt;</a><% } %>
</caption>
<tr><th>日</th><th>一</th><th>二</th><th>三</th><th>四</th><th>五</th><th>六</th></tr>
<tr><% for (int i = 0; i < (int)first.DayOfWeek; i++) { %><td></td><% } %>
<% for (DateTime day = first; day.Month == first.Month; day = day.AddDays(1)) {
     if (day.DayOfWeek == DayOfWeek.Sunday && day.Day > 1) { %></tr><tr><% } %><td<%= day == d.Date ? " class=\"current\"" : "" %>><% if (days.Contains(day.Day.ToString())) { %><a href="<%= Mvcbll.Linkeachqi.eachqi(day.ToString(), 0) %>"><%= day.Day %></a><% } else { %><%= day.Day %><% } %></td><% } %></tr>
</table>
