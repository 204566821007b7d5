<%@ Page Language="C#" %>
<%@ Register TagPrefix="dcwc" Namespace="Dundas.Charting.WebControl" Assembly="ChartCommands" %>
<%@ Import Namespace="Dundas.Charting.WebControl" %>
<script runat="server">
	// The chart: two series of four points; a user command "Mark" on the toolbar raises CommandFired.
	void Page_Init(object sender, EventArgs e)
	{
		Series sales = new Series("Sales");
		Series costs = new Series("Costs");
		string[] quarters = { "Q1", "Q2", "Q3", "Q4" };
		double[] salesValues = { 12, 18, 15, 22 };
		double[] costValues = { 8, 9, 11, 10 };
		sales.Points.DataBindXY(quarters, salesValues);
		costs.Points.DataBindXY(quarters, costValues);
		Chart1.Series.Add(sales);
		Chart1.Series.Add(costs);
		Chart1.Titles.Add(new Title("Sales and costs"));

		Command mark = new Command();
		mark.CommandID = 1;
		mark.Text = "Mark";
		mark.Description = "Marks the chart with a title";
		Chart1.UI.Commands.Add(mark);
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem(mark.Name, ""));

		// More commands on the toolbar, with the elements they act on.
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("Separator", ""));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("Paste", ""));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("ToggleMajorGridLines", "axes=Default:y"));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("ToggleReverseAxes", ""));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("BringToFront", "series=Sales"));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("Delete", "series=Costs"));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("ErrorBar", ""));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("SaveAppearance", "file=Appearance.xml"));
		Chart1.UI.Toolbar.Items.Add(new CommandUIItem("LoadAppearance", "file=Appearance.xml"));
		Chart1.CommandFired += Chart1_CommandFired;
	}

	void Chart1_CommandFired(object sender, CommandFiredArgs e)
	{
		if (e.Command.CommandType == ChartCommandType.UserDefined)
			Chart1.Titles.Add(new Title("Marked by " + e.Command.Text));
	}
</script>
<html>
<head><meta charset="utf-8" /><title>Chart commands</title></head>
<body>
<form id="Form1" method="post" runat="server">
	<dcwc:ChartToolbar ID="Toolbar1" runat="server" ChartID="Chart1" Width="520px" />
	<dcwc:Chart ID="Chart1" runat="server" Width="520px" Height="320px" />
</form>
</body>
</html>
