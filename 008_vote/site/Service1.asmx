<%@ WebService Language="c#" Codebehind="Service1.asmx.cs" Class="vote.Service1" %>
