<%@ Page Language="C#" Inherits="Obvavo.Jqueryfile.TTS" %>
