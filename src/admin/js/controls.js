/* Scripts of the user controls in admin/controls: uploads, the issue picker (Date_Qi) and the
   section picker (Pageclass), which fill their boxes from the admin/jquery pages. */
var adminroot = document.currentScript.src.replace(/js\/controls\.js.*$/, '');

/* Posts form fields (an object) or a FormData to url; done gets the answer, parsed when JSON. */
function postjson(url, data, done) {
    var x = new XMLHttpRequest(), body = data;
    x.open('POST', url);
    if (!(data instanceof FormData)) {
        x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
        body = Object.keys(data).map(function (k) { return encodeURIComponent(k) + '=' + encodeURIComponent(data[k]); }).join('&');
    }
    x.onload = function () { var r; try { r = JSON.parse(x.responseText); } catch (e) { r = x.responseText; } done(r); };
    x.send(body);
}

/* Refills a select after its first option from list, keeping the option chosen before. */
function setoptions(sel, list, val, txt, sort) {
    var cur = sel.selectedIndex > 0 ? sel.options[sel.selectedIndex] : null;
    sel.length = 1;
    (list || []).forEach(function (o) {
        var op = new Option(o[txt], o[val]);
        if (sort) op.setAttribute('data-sort', o[sort]);
        sel.add(op);
    });
    if (cur) {
        sel.value = cur.value;
        if (sel.value != cur.value) { sel.add(cur); sel.value = cur.value; }
    }
}

/* Uploads the file chosen beside the button and puts its path into the box beside it. */
function upfile(btn, url) {
    var span = btn.parentNode, file = span.querySelector('input[type=file]'), box = span.querySelector('input[type=text]');
    if (!file.files.length) { alert('请选择文件！'); return; }
    var fd = new FormData();
    fd.append('file', file.files[0]);
    postjson(url, fd, function (r) {
        if (r.success == 1) { box.value = r.path; if (window.Uploaded) Uploaded(box, r.path); }
        else alert(r.msg || r);
    });
}

/* Uploads the picture chosen under a text box to the box's handler and puts it into the text at
   the cursor as an img tag; its id joins the form's list of the text's pictures (Upcon, CorpUpcon). */
function editorpic(file, boxid, url) {
    var fd = new FormData(), box = document.getElementById(boxid), ids = box.form.querySelector('input[id$=picids_txt]');
    fd.append('file', file.files[0]);
    postjson(url, fd, function (r) {
        if (r.success != 1) { alert(r.msg || r); return; }
        box.setRangeText('\n<img src="' + r.url + '" alt="" />\n', box.selectionStart, box.selectionEnd, 'end');
        if (ids) ids.value = ids.value ? ids.value + ',' + r.id : r.id;
        file.value = '';
    });
}

/* The last Date_Qi on the page: year, month, issue and page boxes. */
function dateqi() {
    var y = document.getElementById('qi_year'), m = document.getElementById('qi_month'), q = document.getElementById('qi_sel');
    var p = document.getElementById('eachpage'), box = y.parentNode;
    function pages() {
        if (!q.value) { p.length = 1; return; }
        postjson(adminroot + 'jquery/Eachqipage.aspx', { qiid: q.value }, function (r) { setoptions(p, r.classtable, 'id', 'classname'); });
    }
    function issues() {
        postjson(adminroot + 'jquery/Monthqi.aspx', { year: y.value, month: m.value, nowqi: q.value, isadd: box.getAttribute('data-isadd'), isnews: box.getAttribute('data-isnews') },
            function (r) { setoptions(q, r.classtable, 'id', 'classname'); pages(); });
    }
    function months() {
        if (!y.value) { m.length = 1; issues(); return; }
        postjson(adminroot + 'jquery/Month.aspx', { year: y.value }, function (r) { setoptions(m, r.classtable, 'month', 'month'); issues(); });
    }
    postjson(adminroot + 'jquery/year.aspx', {}, function (r) { setoptions(y, r.classtable, 'year', 'year'); months(); });
    y.onchange = function () { m.length = 1; q.length = 1; months(); };
    m.onchange = function () { q.length = 1; issues(); };
    q.onchange = function () { p.length = 1; pages(); };
}

/* The last Pageclass on the page: one box per level; a section's order goes into the page-number box. */
function pageclass() {
    var spans = document.querySelectorAll('span.pageclass'), box = spans[spans.length - 1];
    var sels = box.getElementsByTagName('select'), number = document.getElementById(box.getAttribute('data-number'));
    function load(i, parent) {
        if (i >= sels.length) return;
        postjson(adminroot + 'jquery/Pageclass.aspx', { p: parent }, function (r) {
            setoptions(sels[i], r.classtable, 'id', 'classname', 'sortid');
            if (sels[i].value) load(i + 1, sels[i].value);
        });
    }
    Array.prototype.forEach.call(sels, function (sel, i) {
        sel.onchange = function () {
            var o = sel.options[sel.selectedIndex];
            if (number && o.getAttribute('data-sort')) number.value = o.getAttribute('data-sort');
            for (var j = i + 1; j < sels.length; j++) sels[j].length = 1;
            if (sel.value) load(i + 1, sel.value);
        };
    });
    load(0, 0);
}
