<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Citymanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>地区管理</h3>
    <p><a href="Cityadd.aspx">添加一级地区</a> <asp:Button ID="update_bu" runat="server" Text="更新全部地区级数" OnClick="update_bu_Click" /></p>
    <style type="text/css">.twocityadd { display: none; }</style>
    <asp:Literal ID="menuli" runat="server" />
    <script type="text/javascript">
        document.addEventListener('click', function (e) {
            if (!e.target.id || e.target.id.indexOf('img') != 0) return;
            var id = e.target.id.substring(3), box = document.getElementById('province' + id);
            if (!box) return;
            if (box.style.display) { box.innerHTML = ''; box.style.display = ''; return; }
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/City.aspx');
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { box.innerHTML = x.responseText; box.style.display = 'block'; };
            x.send('p=' + id);
        });
    </script>
</asp:Content>
