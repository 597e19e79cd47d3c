<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Pageclass" %>
<script type="text/javascript" src="<%= FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.ManageDirectory %>/js/controls.js"></script>
<span class="pageclass" data-number="<%= Number_id %>">
<% string[] path = Path(); for (int i = 0; i <= Depth; i++) { %><select name="selpage<%= i %>" id="selpage<%= i %>"><option value="">请选择</option><% if (i < path.Length) { %><option value="<%= path[i] %>" selected="selected"><%= HttpUtility.HtmlEncode(Mvcbll.E_pageclassbll.Classn(FeiShareLibrary.Fun.Toint(path[i]), 0)) %></option><% } %></select> <% } %>
</span>
<script type="text/javascript">pageclass();</script>
