<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrivaRix.AjaxEmbedHandler" %>
