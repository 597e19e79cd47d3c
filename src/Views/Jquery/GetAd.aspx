<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<List<Mvcmode.Mvc_ad>>" %>
<%@ Import Namespace="System.Collections.Generic" %>
<% foreach (Mvcmode.Mvc_ad ad in Model) { %>
<div class="ad ad_<%= ad.Classen %>"><a href="<%= Html.Encode(ad.Adlink) %>" target="_blank" onclick="new Image().src='<%= ViewData["Webd"] %>jquery/adcount?linkid=<%= ad.Id %>';"><% if (ad.Adfile != "") { %><img src="<%= ViewData["Webd"] %><%= Html.Encode(ad.Adfile) %>" width="<%= ad.Adwidth %>" height="<%= ad.Adheight %>" alt="<%= Html.Encode(ad.Adtitle) %>" /><% } else { %><%= Html.Encode(ad.Adtitle) %><% } %></a></div>
<% } %>
