/* Scripts of the reading site's forms. */

/* Forms whose actions URL-decode what they are posted (guestbook, contributions, comments,
   invoices): each field is posted encoded with encodeURIComponent, from a copy of the form, so
   the boxes keep what was typed when the reader comes back to them. */
function postencoded(f) {
    var c = document.createElement('form');
    c.method = 'post';
    c.action = f.action;
    c.style.display = 'none';
    for (var i = 0; i < f.elements.length; i++) {
        var e = f.elements[i];
        if (!e.name || /^(submit|button|image|reset|file)$/.test(e.type) || (/^(checkbox|radio)$/.test(e.type) && !e.checked)) continue;
        var h = document.createElement('input');
        h.type = 'hidden';
        h.name = e.name;
        h.value = encodeURIComponent(e.value);
        c.appendChild(h);
    }
    document.body.appendChild(c);
    c.submit();
    return false;
}
