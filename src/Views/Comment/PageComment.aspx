<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage<Mvcmode.E_pingviewlist>" %>
<div class="pagecomment">
<p>评论（<%= ViewData["pingtotals"] %>）<% Mvcmode.E_pinfonews fen = ViewData["newsfen"] as Mvcmode.E_pinfonews; if (fen != null && fen.Nums > 0) { %> 平均评分：<%= fen.Scores %>（<%= fen.Nums %>人）<% } %>
<a href="<%= ViewData["Webd"] %>comment?qi=<%= ViewData["qiid"] %>&amp;pi=<%= ViewData["editionid"] %>&amp;ns=<%= ViewData["newsid"] %>">全部评论</a></p>
<% foreach (Mvcmode.E_ping p in Model.E_pingItems) Html.RenderPartial("Replies", p); %>
<% Html.RenderPartial("AddComment"); %>
</div>
