// Stand-in for the chart engine's core (Series, SeriesCollection): it keeps the model its callers set.
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	public partial class Series
	{
		public string Name;
		public string ChartType = "Column";
		public int ShadowOffset;
		public Color BorderColor = Color.Empty;
		public string CustomAttributes = "";
		public string ToolTip = "";
		public string LegendToolTip = "";
		public string Href = "";
		public string LegendHref = "";
		public readonly DataPointCollection Points;

		public Series(string name)
		{
			Name = name;
			Points = new DataPointCollection();
		}
	}

	public partial class SeriesCollection : List<Series>
	{
		public Series Add(string name)
		{
			var series = new Series(name);
			Add(series);
			return series;
		}
	}
}
