<%@ WebService Language="C#" CodeBehind="Authentication.asmx.cs" Class="BraleVo.Authentication" %>
