<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Date_Qi" %>
<script type="text/javascript" src="<%= FeiShareLibrary.Fun.Webdirectory + FeiShareLibrary.Fun.ManageDirectory %>/js/controls.js"></script>
<span class="date_qi" data-isadd="<%= Isadd %>" data-isnews="<%= Isnews %>">
<select name="qi_year" id="qi_year"><option value="">年份</option><% if (Year > 0) { %><option value="<%= Year %>" selected="selected"><%= Year %></option><% } %></select>
<select name="qi_month" id="qi_month"><option value="">月份</option><% if (Month > 0) { %><option value="<%= Month %>" selected="selected"><%= Month %></option><% } %></select>
<select name="qi_sel" id="qi_sel"><option value="">刊期</option><% if (Qi > 0) { %><option value="<%= Qi %>" selected="selected"><%= Qiname %></option><% } %></select>
<select name="eachpage" id="eachpage"><option value="">版面</option><% if (!string.IsNullOrEmpty(Editionid) && Editionid != "0") { %><option value="<%= HttpUtility.HtmlAttributeEncode(Editionid) %>" selected="selected"><%= HttpUtility.HtmlEncode(Pagename ?? Editionid) %></option><% } %></select>
<input type="hidden" name="pagevalue" id="pagevalue" value="<%= HttpUtility.HtmlAttributeEncode(Editionid ?? "") %>" />
</span>
<script type="text/javascript">dateqi();</script>
