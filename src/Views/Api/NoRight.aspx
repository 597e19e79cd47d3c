<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title><%= ViewData["Sitename"] %></title></head>
<body><p>您没有权限访问！</p></body></html>
