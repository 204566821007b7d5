<%@ Page Language="C#" AutoEventWireup="true" Inherits="BrivaRix.Portfolio" %><%= PageRender %>
