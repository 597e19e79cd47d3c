<%@ Control Language="C#" Inherits="Obvavo.admin.ClassNews" %>
<% string[] path = Cpath().Split(','); System.Collections.Generic.List<Mvcmode.E_class> all = Mvcbll.E_classbll.Classlist();
   for (int i = 0; i <= Depth; i++) {
       int parent = i == 0 ? 0 : (i - 1 < path.Length ? FeiShareLibrary.Fun.Toint(path[i - 1]) : 0);
       string cur = i < path.Length ? path[i] : ""; %>
<select name="sel<%= i %>" id="sel<%= i %>" onchange="classsel(<%= i %>, this.value)"><option value="">请选择</option>
<% if (i == 0 || parent > 0) foreach (Mvcmode.E_class c in all) if (c.Parentid == parent) { %><option value="<%= c.Id %>"<%= cur == c.Id.ToString() ? " selected=\"selected\"" : "" %>><%= HttpUtility.HtmlEncode(c.Classname) %></option><% } %></select>
<% } %>
<script type="text/javascript">
    function classsel(level, value) {
        for (var i = level + 1; document.getElementById('sel' + i); i++) document.getElementById('sel' + i).length = 1;
        var next = document.getElementById('sel' + (level + 1));
        if (!next || value == '') return;
        var x = new XMLHttpRequest();
        x.open('POST', 'jquery/Class.aspx');
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        x.onload = function () {
            JSON.parse(x.responseText).classtable.forEach(function (c) { next.add(new Option(c.classname, c.id)); });
        };
        x.send('p=' + value);
    }
</script>
