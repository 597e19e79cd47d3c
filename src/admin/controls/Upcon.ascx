<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Upcon" %>
<asp:HiddenField ID="picids_txt" runat="server" />
<span id="upcon_pics"></span>
<br />添加图片：<asp:FileUpload ID="pic_file" runat="server" /> 说明：<asp:TextBox ID="picname_txt" runat="server" />
<script type="text/javascript">
    (function () {
        var box = document.getElementById('<%= picids_txt.ClientID %>');
        function post(url, data, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'jquery/' + url);
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.onload = function () { done(x.responseText); };
            x.send(data);
        }
        box.value.split(',').forEach(function (id) {
            if (id == '') return;
            var s = document.createElement('span');
            document.getElementById('upcon_pics').appendChild(s);
            post('Getimgstr.aspx', 'p=' + id, function (src) {
                s.innerHTML = '<img src="' + src + '" height="60" /> <input type="text" size="10" /> <a href="javascript:void(0);">删除</a> ';
                s.getElementsByTagName('input')[0].onchange = function () {
                    post('Infopicupdate.aspx', 'id=' + id + '&picname=' + encodeURIComponent(encodeURIComponent(this.value)), function () { });
                };
                s.getElementsByTagName('a')[0].onclick = function () {
                    if (!confirm('确定删除吗？')) return;
                    post('Delpic.aspx', 'p=' + id, function (r) {
                        if (r == '1') {
                            s.parentNode.removeChild(s);
                            box.value = (',' + box.value + ',').replace(',' + id + ',', ',').replace(/^,|,$/g, '');
                        } else alert(r);
                    });
                };
            });
        });
    })();
</script>
