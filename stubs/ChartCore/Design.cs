// Stand-in for the chart engine's design-time side that the library's converters and editors reach:
// the chart's smart-tag action list (ChartActionList), the drop-down that IntValueEditor shows
// (ValueDropDown), the services the name converters ask a series' chart for (its areas, legends,
// chart types, series), and the chart's named images and page URL that ImageProvider loads from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WebControl.Design
{
	internal partial class ChartActionList : DesignerActionList
	{
		public ChartActionList(Chart chart) : base(chart) { }

		public Chart Chart { get { return (Chart)Component; } }
	}
}

namespace ChartCommands
{
	/// <summary>A number picked in a drop-down; its close handler runs when the value is confirmed.</summary>
	internal class ValueDropDown : UserControl
	{
		readonly NumericUpDown number = new NumericUpDown { Minimum = int.MinValue, Maximum = int.MaxValue, Dock = DockStyle.Fill };
		EventHandler close;

		public ValueDropDown()
		{
			Controls.Add(number);
			Height = number.Height;
			number.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter && close != null) close(this, EventArgs.Empty); };
		}

		public void AddCloseHandler(EventHandler handler) { close += handler; }
		public void SetValue(int value) { number.Value = value; }
		public int GetValue() { return (int)number.Value; }
	}
}

namespace Dundas.Charting.WebControl
{
	public class NamedImage
	{
		public string Name;
		public Image Image;
	}

	public partial class Chart
	{
		/// <summary>A design-time context that replaces the property grid's one in the URL editors.</summary>
		internal static ITypeDescriptorContext DesignTimeContext, ImageUrlEditorContext, controlCurrentContext;
		public readonly List<NamedImage> Images = new List<NamedImage>();
		public string PageUrl { get { return Page != null ? Page.Request.Url.ToString() : ""; } }
	}

	public partial class Series
	{
		internal ServiceContainer ServiceContainer { get { return serviceContainer; } }
		internal static string SeriesChartTypeToString(SeriesChartType type) { return GetSeriesType(type); }
	}

	public partial class SeriesCollection
	{
		internal IEnumerable<Series> GetSeries() { return this; }
	}

	public partial class ChartImage
	{
		internal ChartAreaCollection ChartAreas { get { return common.Chart.ChartAreas; } }
		internal LegendCollection Legends { get { return common.Chart.Legends; } }

		/// <summary>Whether a component can serve the chart as its data source.</summary>
		internal static bool IsValidDataSource(object component)
		{
			return component is IEnumerable || component is IListSource || component is System.Data.IDataReader;
		}
	}
}

namespace Dundas.Charting.WebControl.ChartTypes
{
	internal partial class ChartTypeRegistry
	{
		/// <summary>The chart types by name.</summary>
		internal Hashtable ChartTypes
		{
			get
			{
				var types = new Hashtable();
				foreach (SeriesChartType type in Enum.GetValues(typeof(SeriesChartType)))
					types[type.ToString()] = type;
				return types;
			}
		}
	}
}
