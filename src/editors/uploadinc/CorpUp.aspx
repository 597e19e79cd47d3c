<%@ Page Language="C#" Inherits="Obvavo.editors.uploadinc.CorpUp" %>
