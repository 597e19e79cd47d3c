<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= Html.Encode(ViewData["Title"]) %></title></head>
<body>
<h1>修改密码</h1>
<p><a href="<%= ViewData["Webd"] %>account/mypackage">订阅</a> | <a href="<%= ViewData["Webd"] %>account/myorder">我的订单</a> | <a href="<%= ViewData["Webd"] %>account/editinfo">个人资料</a> | <a href="<%= ViewData["Webd"] %>account/editpass">修改密码</a> | <a href="<%= ViewData["Webd"] %>account/binduser">绑定帐号</a> | <a href="<%= ViewData["Webd"] %>account/loginout">退出</a></p>
<form method="post" action="<%= ViewData["Webd"] %>account/editpasssave" onsubmit="return editpass(this)">
<p>原密码：<input type="password" name="oldpass" /></p>
<p>新密码：<input type="password" name="pass1" /></p>
<p>确认新密码：<input type="password" name="pass2" /></p>
<p><input type="submit" value="修改" /></p>
</form>
<script type="text/javascript">
/* The new password is checked before posting; the action's answer is shown as a message. */
var answers = { oldpass: '原密码不正确！', empty: '请输入新密码！', success: '密码已修改！' };
function editpass(f) {
    if (f.pass1.value.replace(/^\s+|\s+$/g, '') == '') { alert(answers.empty); return false; }
    if (f.pass1.value != f.pass2.value) { alert('两次输入的新密码不一致！'); return false; }
    var x = new XMLHttpRequest();
    x.open('POST', f.action);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () {
        alert(answers[x.responseText] || x.responseText);
        if (x.responseText == 'success') f.reset();
    };
    x.send('oldpass=' + encodeURIComponent(f.oldpass.value) + '&pass1=' + encodeURIComponent(f.pass1.value) + '&pass2=' + encodeURIComponent(f.pass2.value));
    return false;
}
</script>
</body></html>
