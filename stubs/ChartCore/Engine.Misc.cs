// Stand-in for small pieces of the chart engine that the chart library names: the axis label element,
// the palette colour tables, the toolbar button state class names, the colour array converter, the
// compact id tables of the binary serializer, and the chart designer that ChartUI looks for when a
// designer action runs (never here).
using System;
using System.Drawing;
using System.Globalization;

namespace Dundas.Charting.WebControl
{
	/// <summary>An axis label as a hit test returns it.</summary>
	public class Label
	{
		internal Axis axis;
	}

	public partial class DataPointCollection
	{
		public int IndexOf(object point) { return point is DataPoint ? base.IndexOf((DataPoint)point) : -1; }
	}
}

namespace Dundas.Charting.WebControl.Utilities
{
	internal static class ChartPaletteColors
	{
		internal static Color[] GetPaletteColors(ChartColorPalette palette) { return Chart.GetPaletteColors(palette); }
	}

	/// <summary>The class names of the toolbar's buttons by state.</summary>
	internal static class Cursors
	{
		internal const string Enabled = "ChartButtonInternal";
		internal const string Disabled = "ChartButtonInternalDisabled";
	}

	internal static class ColorArrayConverter
	{
		internal static string ColorsToString(Color[] colors)
		{
			return string.Join("; ", Array.ConvertAll(colors, c => ColorTranslator.ToHtml(c)));
		}
	}
}

namespace ChartCommands
{
	/// <summary>The binary serializer's compact id table: the compact ids and the full ids they stand for.</summary>
	internal static class CompactIdTable
	{
		internal static readonly short[] CompactIds = new short[0];
		internal static readonly short[] FullIds = new short[0];
	}
}

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>The chart's Visual Studio designer; it is not here, so no designer action runs.</summary>
	internal partial class DundasChartDesigner
	{
		internal static DundasChartDesigner controlDesigner = null;
	}
}
