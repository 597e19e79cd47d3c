<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upqipdf" %>
<script type="text/javascript" src="<%= Webd + FeiShareLibrary.Fun.ManageDirectory %>/js/controls.js"></script>
<span class="upfile"><asp:TextBox ID="path" runat="server" Width="360" /> <input type="file" /> <input type="button" value="上传" onclick="upfile(this, '<%= Webd %>editors/uploadinc/Upallfiles.aspx?extname=pdf')" /></span>
