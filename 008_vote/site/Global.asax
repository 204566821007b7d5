<%@ Application Codebehind="Global.asax.cs" Inherits="vote.Global" %>
