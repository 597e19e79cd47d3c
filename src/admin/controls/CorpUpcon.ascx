<%@ Control Language="C#" Inherits="Obvavo.admin.controls.CorpUpcon" %>
<asp:HiddenField ID="picids_txt" runat="server" /> <asp:FileUpload ID="pic_file" runat="server" />
<ul id="corppics"><% foreach (string s in picids_txt.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) { %>
<li>图片编号: <span style="color:red"><%= s %></span> <a href="#" onclick="delfun(<%= s %>);">删除</a></li><% } %></ul>
<script type="text/javascript">
    function delfun(id) {
        var box = document.getElementById('<%= picids_txt.ClientID %>');
        var x = new XMLHttpRequest();
        x.open('POST', 'jquery/CorpDelpic.aspx');
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        x.onload = function () {
            document.getElementById('corppics').innerHTML = x.responseText;
            box.value = box.value.split(',').filter(function (s) { return s != String(id); }).join(',');
        };
        x.send('p=' + id + '&ps=' + box.value);
        return false;
    }
</script>
