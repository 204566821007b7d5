<%@ Page Language="C#" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="ChartCommands" %>
<%@ Import Namespace="Dundas.Charting.WebControl" %>
<script runat="server">
	// One chart a chart type of the library, one framed by a border skin, one with custom labels and a
	// sub-axis, and a moving average computed from a series.
	void Page_Init(object sender, EventArgs e)
	{
		SeriesChartType[] types = { SeriesChartType.Gantt, SeriesChartType.SplineArea, SeriesChartType.SplineRange, SeriesChartType.Rose,
			SeriesChartType.StackedRose, SeriesChartType.CandleStick, SeriesChartType.StepLine, SeriesChartType.StackedColumn, SeriesChartType.PointAndFigure };
		foreach (SeriesChartType type in types)
		{
			Chart chart = NewChart(type.ToString());
			chart.Titles.Add(new Title(type.ToString()));
			Series series = chart.Series.Add("Values");
			series.Type = type;
			double[][] values = { new double[] { 6, 2, 3, 5 }, new double[] { 8, 4, 5, 7 }, new double[] { 7, 3, 6, 4 }, new double[] { 9, 5, 8, 6 } };
			foreach (double[] y in values)
				series.Points.Add(new DataPoint { XValue = series.Points.Count + 1, YValues = y });
			if (type != SeriesChartType.StackedColumn)
				continue;
			Series more = chart.Series.Add("More");
			more.Type = type;
			foreach (double[] y in values)
				more.Points.Add(new DataPoint(0, y[1]));
		}

		Chart framed = NewChart("Framed");
		framed.BorderSkin.SkinStyle = BorderSkinStyle.FrameThin1;
		framed.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
		Series sales = framed.Series.Add("Sales");
		sales.Points.DataBindXY(new[] { "Q1", "Q2", "Q3", "Q4" }, new[] { 12, 18, 15, 22 });

		Chart labelled = NewChart("Labelled");
		Series monthly = labelled.Series.Add("Monthly");
		monthly.Points.DataBindXY(new[] { 1, 2, 3, 4, 5, 6 }, new[] { 4, 6, 5, 8, 7, 9 });
		Axis axisX = labelled.ChartAreas[0].AxisX;
		axisX.CustomLabels.Add(0.5, 3.5, "First quarter");
		axisX.CustomLabels.Add(3.5, 6.5, "Second quarter");
		SubAxis half = new SubAxis("Half");
		axisX.SubAxes.Add(half);
		half.CustomLabels.Add(0.5, 6.5, "First half");
		labelled.Series.Add("Average").ChartType = "Line";
		labelled.DataManipulator.FormulaFinancial(FinancialFormula.MovingAverage, "3", "Monthly:Y", "Average:Y");
		foreach (DataPoint point in labelled.Series["Average"].Points)
			Averages.Text += point.YValues[0].ToString("0.##") + " ";
	}

	Chart NewChart(string id)
	{
		Chart chart = new Chart();
		chart.ID = id;
		chart.Width = Unit.Pixel(300);
		chart.Height = Unit.Pixel(240);
		// With its context menu on, the chart is drawn by the chart's own drawing (through its callback manager).
		chart.UI.ContextMenu.Enabled = true;
		Charts.Controls.Add(chart);
		return chart;
	}
</script>
<html>
<head><meta charset="utf-8" /><title>Chart types, border skins, formulas and axis labels</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<asp:PlaceHolder ID="Charts" runat="server" />
	<p>Moving average (3) of Monthly: <asp:Label ID="Averages" runat="server" /></p>
</form>
</body>
</html>
