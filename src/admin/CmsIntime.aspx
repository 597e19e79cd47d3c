<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.CmsIntime" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>CMS同步发布</h3>
    <asp:Literal ID="Literal1" runat="server" />
    <% if (Isajax == 1) { %>
    <script type="text/javascript">
        (function () {
            var msg = document.getElementById('intimesmsg');
            var x = new XMLHttpRequest();
            x.open('GET', 'CmsIntime.aspx?save=1&newsid=<%= Newsid %>');
            x.onload = function () {
                try { JSON.parse(x.responseText); } catch (e) { msg.innerHTML = '同步失败：' + x.responseText; return; }
                var u = new XMLHttpRequest();
                u.open('GET', 'CmsIntimeUpdate.aspx?newsid=<%= Newsid %>');
                u.onload = function () { msg.innerHTML = u.responseText == '1' ? '同步成功！' : '同步失败！'; };
                u.send();
            };
            x.send();
        })();
    </script>
    <% } %>
</asp:Content>
