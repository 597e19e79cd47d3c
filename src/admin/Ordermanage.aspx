<%@ Page Language="C#" MasterPageFile="~/admin/Admin.Master" Inherits="Obvavo.admin.Ordermanage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>订单管理</h3>
    <p><a href="Ordermanage.aspx">全部</a> | <a href="Ordermanage.aspx?status=0">未付款</a> | <a href="Ordermanage.aspx?status=1">已付款</a> | <a href="Ordermanage.aspx?status=3">已开发票</a>
        <asp:Button ID="Search1" runat="server" Text="刷新" OnClick="Search1_Click" /></p>
    <table>
        <tr><th>订单号</th><th>会员</th><th>金额</th><th>支付方式</th><th>下单时间</th><th>状态</th><th>改状态</th><th></th></tr>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate>
                <tr><td><%# Eval("Ordernum") %></td><td><%# Userstr(Eval("Userid")) %></td><td><%# Eval("Zonger") %></td><td><%# Paywaystr(Eval("Payway")) %></td>
                    <td><%# Eval("Addtime") %></td><td><%# Statusstr(Eval("Status")) %> <%# Statusstr2(Eval("Status"), Eval("Isfapiao"), Eval("Id")) %></td>
                    <td><select id="paystate_<%# Eval("Id") %>"><option value="0">未付款</option><option value="1">已付款</option><option value="3">已开发票</option></select>
                        <input type="button" value="更新" onclick="upstate(<%# Eval("Id") %>);" /></td>
                    <td><a href="javascript:void(0);" onclick="delorder(<%# Eval("Id") %>);">删除</a></td></tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Literal ID="noms" runat="server" />
    </table>
    <div id="fapiao"></div>
    <p><asp:Literal ID="Message" runat="server" /> 转到第<asp:TextBox ID="gopage" runat="server" Width="40" />页
        <asp:Button ID="Submithao" runat="server" Text="GO" OnClick="Submithao_Click" /></p>
    <script type="text/javascript">
        function post(url, data, done) {
            var x = new XMLHttpRequest();
            x.open('POST', url);
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { done(x.responseText); };
            x.send(data);
        }
        function upstate(id) {
            post('jquery/upstate.aspx', 'id=' + id + '&paystate=' + document.getElementById('paystate_' + id).value, function (t) {
                if (t == 'ok') location.reload(); else if (t == 'have') alert('已付款的订单不能改回未付款！'); else alert(t);
            });
        }
        function delorder(id) {
            if (!confirm('确实要删除吗?')) return;
            post('jquery/Orderdel.aspx', 'id=' + id, function (t) { if (t == 'ok') location.reload(); else alert(t); });
        }
        function showfapiao(id) {
            post('jquery/showfapiao.aspx', 'orderid=' + id, function (t) {
                var f = JSON.parse(t), d = document.getElementById('fapiao');
                d.textContent = '发票抬头：' + (f.Companyname || '') + '  税号：' + (f.Shuihao || '') + '  联系人：' + (f.Contact || '')
                    + '  地址：' + (f.Address || '') + '  手机：' + (f.Mobile || '') + '  备注：' + (f.Remark || '');
            });
        }
    </script>
</asp:Content>
