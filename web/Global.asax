<%@ Application Language="C#" Inherits="Galbenia.WebHost.Global" %>
