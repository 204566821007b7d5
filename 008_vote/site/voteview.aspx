<%@ Page language="c#" Codebehind="voteview.aspx.cs" AutoEventWireup="false" Inherits="Dundas.Charting.WebControl.Samples.ImageMapPieToolTip" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="ChartCommands" %>
<html>
<head><meta charset="utf-8" /><title>投票结果</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<dcwc:Chart id="Chart1" runat="server" Width="680px" Height="360px" />
</form>
</body>
</html>
