<%@ Control Language="C#" Inherits="Obvavo.admin.tinyMCE" %>
<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" />
<% if (!string.IsNullOrEmpty(Upfile)) { %><br />插入图片：<input type="file" accept="image/*" onchange="editorpic(this, '<%= txtContent.ClientID %>', '<%= Upfile %>')" />
<script type="text/javascript" src="<%= Webd + FeiShareLibrary.Fun.ManageDirectory %>/js/controls.js"></script><% } %>
