/* Scripts the management pages call by name. */

/* The page-number box of the list pages: a positive whole number. */
function val_num(box) {
    if (/^[1-9][0-9]*$/.test(box.value)) return true;
    alert('请输入正确的页码！');
    return false;
}

/* MD5 of a UTF-8 string as 32 lower-case hex digits (RFC 1321). */
function hex_md5(str) {
    var s = unescape(encodeURIComponent(str)), n = s.length, i, j;
    var words = [], len = ((n + 8) >> 6) + 1;
    for (i = 0; i < len * 16; i++) words[i] = 0;
    for (i = 0; i < n; i++) words[i >> 2] |= s.charCodeAt(i) << ((i % 4) * 8);
    words[n >> 2] |= 0x80 << ((n % 4) * 8);
    words[len * 16 - 2] = n * 8;
    var K = [], S = [7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21];
    for (i = 0; i < 64; i++) K[i] = Math.floor(Math.abs(Math.sin(i + 1)) * 4294967296) | 0;
    var h = [0x67452301, 0xefcdab89, 0x98badcfe, 0x10325476];
    for (j = 0; j < words.length; j += 16) {
        var a = h[0], b = h[1], c = h[2], d = h[3];
        for (i = 0; i < 64; i++) {
            var f, g, r = i >> 4;
            if (r == 0) { f = (b & c) | (~b & d); g = i; }
            else if (r == 1) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
            else if (r == 2) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
            else { f = c ^ (b | ~d); g = (7 * i) % 16; }
            var t = d; d = c; c = b;
            var x = (a + f + K[i] + words[j + g]) | 0, sh = S[r * 4 + i % 4];
            b = (b + ((x << sh) | (x >>> (32 - sh)))) | 0;
            a = t;
        }
        h[0] = (h[0] + a) | 0; h[1] = (h[1] + b) | 0; h[2] = (h[2] + c) | 0; h[3] = (h[3] + d) | 0;
    }
    var out = '';
    for (i = 0; i < 4; i++)
        for (j = 0; j < 4; j++) out += ((h[i] >>> (j * 8)) & 255 | 256).toString(16).substr(1);
    return out;
}

/* Password boxes (class md5pass) are posted as the MD5 hash of what was typed, never in clear,
   once the form's validators have let it go. */
document.addEventListener('submit', function (e) {
    if (e.defaultPrevented) return;
    var boxes = e.target.querySelectorAll('input.md5pass');
    for (var i = 0; i < boxes.length; i++)
        if (boxes[i].value !== '') boxes[i].value = hex_md5(boxes[i].value);
});

/* The confirmation boxes' CustomValidator: the same as the password box (its ID without the I). */
function samepass(source, args) {
    args.IsValid = args.Value == document.getElementById(source.controltovalidate.replace(/I_txt$/, '_txt')).value;
}

/* The validators' check, when the server sent the page their script. */
function validators() {
    return typeof Page_ClientValidate != 'function' || Page_ClientValidate();
}

/* The add and edit forms' own check before posting (their buttons return it before they post);
   a page with checks of its own ends them with validators(). */
function checkform() {
    return validators();
}

/* Opens a page of the management area in a window of its own. */
function Win_open(url) {
    window.open(url, '_blank');
}
