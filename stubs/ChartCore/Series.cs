// Stand-in for the chart engine's core (Series, SeriesCollection): it keeps the model its callers set; the
// design-time converters and editors sit on its properties as a property grid finds them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace Dundas.Charting.WebControl
{
	public partial class Series
	{
		public string Name;
		[TypeConverter(typeof(ChartCommands.ChartTypeNameConverter)), Editor(typeof(Design.ChartTypeEditor), typeof(UITypeEditor))]
		public string ChartType { get; set; } = "Column";
		[Editor(typeof(ChartCommands.IntValueEditor), typeof(UITypeEditor))]
		public int ShadowOffset { get; set; }
		public Color BorderColor { get; set; } = Color.Empty;
		public string CustomAttributes = "";
		[Editor(typeof(ChartCommands.KeywordValueEditor), typeof(UITypeEditor))]
		public string ToolTip { get; set; } = "";
		public string LegendToolTip = "";
		[Editor(typeof(ChartCommands.ChartUrlEditor), typeof(UITypeEditor))]
		public string Href { get; set; } = "";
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
