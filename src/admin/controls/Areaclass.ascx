<%@ Control Language="C#" Inherits="Obvavo.admin.controls.Areaclass" %>
<%= Lists() %>
<script type="text/javascript">
    function areachange(level) {
        var sel = document.getElementById('sel' + level), next = document.getElementById('sel' + (level + 1));
        for (var i = level + 1; document.getElementById('sel' + i); i++) document.getElementById('sel' + i).length = 1;
        if (!next || sel.value == '') return;
        var x = new XMLHttpRequest();
        x.open('POST', 'jquery/Areaclass.aspx');
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        x.onload = function () {
            JSON.parse(x.responseText).classtable.forEach(function (c) { next.add(new Option(c.classname, c.id)); });
        };
        x.send('p=' + sel.value);
    }
</script>
