<%@ Application Codebehind="Global.asax.cs" Inherits="BraleVo.Global" Language="C#" %>
