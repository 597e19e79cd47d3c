<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.Docup" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>上传</title></head>
<body>
<form method="post" enctype="multipart/form-data" action="Docup.aspx?inputname=<%= HttpUtility.UrlEncode(Inputname) %>&amp;extname=<%= HttpUtility.UrlEncode(Extname) %>">
<input type="file" name="upfile" /> <input type="submit" value="上传" />
</form>
<p><%= Message %></p>
</body></html>
