<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="System.Collections.Generic" %>
<% foreach (string side in new[] { "adlistleft", "adlistright" }) { %>
<div class="sidead <%= side %>">
<% foreach (Mvcmode.Mvc_ad ad in (List<Mvcmode.Mvc_ad>)ViewData[side]) { %>
    <a href="<%= Html.Encode(ad.Adlink) %>" target="_blank" onclick="new Image().src='<%= ViewData["Webd"] %>jquery/adcount?linkid=<%= ad.Id %>';"><img src="<%= ViewData["Webd"] %><%= Html.Encode(ad.Adfile) %>" width="<%= ad.Adwidth %>" height="<%= ad.Adheight %>" alt="<%= Html.Encode(ad.Adtitle) %>" /></a>
<% } %>
</div>
<% } %>
