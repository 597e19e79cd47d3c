<%@ Page Language="C#" Inherits="Obvavo.admin.Upfile" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>上传文件</title>
    <script type="text/javascript" src="js/controls.js"></script>
    <script type="text/javascript">
        /* The uploaded file's path goes into the opener's box named by ?save=. */
        function Uploaded(box, path) {
            if (window.opener && window.opener.document.getElementById('<%= HttpUtility.JavaScriptStringEncode(SaveFile) %>'))
                window.opener.document.getElementById('<%= HttpUtility.JavaScriptStringEncode(SaveFile) %>').value = path;
            window.close();
        }
    </script>
</head>
<body>
    <p>上传到 <%= Imgroot %>：</p>
    <span class="upfile"><input type="text" /> <input type="file" /> <input type="button" value="上传" onclick="upfile(this, '<%= FeiShareLibrary.Fun.Webdirectory %>editors/uploadinc/Upallfiles.aspx?extname=jpg,jpeg,gif,png,pdf')" /></span>
</body>
</html>
