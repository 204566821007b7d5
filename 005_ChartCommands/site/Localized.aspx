<%@ Page Language="C#" UICulture="de-DE" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="ChartCommands" %>
<%@ Import Namespace="Dundas.Charting.WebControl" %>
<script runat="server">
	// The example chart with its toolbar in German: the property dialog takes its captions from
	// Translation.de-DE.xml beside this page.
	void Page_Init(object sender, EventArgs e)
	{
		Series sales = new Series("Sales");
		Series costs = new Series("Costs");
		string[] quarters = { "Q1", "Q2", "Q3", "Q4" };
		sales.Points.DataBindXY(quarters, new double[] { 12, 18, 15, 22 });
		costs.Points.DataBindXY(quarters, new double[] { 8, 9, 11, 10 });
		Chart1.Series.Add(sales);
		Chart1.Series.Add(costs);
		Chart1.Titles.Add(new Title("Umsatz und Kosten"));
		Chart1.UI.LocalizationManager.Enabled = true;
	}
</script>
<html>
<head><meta charset="utf-8" /><title>Chart commands (Deutsch)</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<dcwc:ChartToolbar ID="Toolbar1" runat="server" ChartID="Chart1" Width="520px" />
	<dcwc:Chart ID="Chart1" runat="server" Width="520px" Height="320px" />
</form>
</body>
</html>
