<%@ Page Language="C#" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="ChartCommands" %>
<%@ Import Namespace="Dundas.Charting.WebControl" %>
<script runat="server">
	// The chart: one series of twelve months with AJAX zoom on its area; a scroll redraws the chart.
	void Page_Init(object sender, EventArgs e)
	{
		Series sales = new Series("Sales");
		string[] months = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
		double[] values = { 12, 18, 15, 22, 19, 25, 28, 24, 21, 17, 14, 20 };
		sales.Points.DataBindXY(months, values);
		Chart1.Series.Add(sales);
		Chart1.Titles.Add(new Title("Sales by month"));
		Chart1.AJAXZoomEnabled = true;
		Chart1.ChartAreas[0].CursorX.UserSelection = true;
		Chart1.Scroll += Chart1_Scroll;
	}

	void Chart1_Scroll(object sender, Chart.ChartScrollEventArgs e)
	{
		e.UpdateChart = true;
	}
</script>
<html>
<head><meta charset="utf-8" /><title>Chart zoom and scroll</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<dcwc:Chart ID="Chart1" runat="server" Width="520px" Height="320px" />
	<p>
		<a href="javascript:window.Chart1_DefaultZoom(100,220)">Zoom to pixels 100-220 of the X axis</a> |
		<a href="javascript:window.Chart1_DefaultScrollX(-1)">Scroll left</a> |
		<a href="javascript:window.Chart1_DefaultScrollX(1)">Scroll right</a> |
		<a href="javascript:window.Chart1_DefaultResetX()">Zoom out</a>
	</p>
</form>
</body>
</html>
