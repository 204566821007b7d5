// Stand-in for the chart engine's Series, SeriesCollection, DataPoint and DataPointCollection members
// that the chart library's commands, themes and callback manager call: plain properties that keep
// what the commands set (chart type, chart area, legend text, colours, custom attributes).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	public partial class Series : INamed
	{
		string INamed.Name { get { return Name; } }
		internal Chart chart;
		internal ServiceContainer serviceContainer { get { return chart != null ? chart.ServiceContainer : null; } }

		public Series() : this("Series") { }

		[TypeConverter(typeof(ChartCommands.ChartAreaNameConverter))]
		public string ChartArea { get; set; } = "Default";
		[TypeConverter(typeof(ChartCommands.LegendNameConverter))]
		public string Legend { get; set; } = "Default";
		public string LegendText = "";
		public bool ShowInLegend = true;
		public Color Color { get; set; } = Color.Empty;
		public int BorderWidth { get; set; } = 1;
		public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.Solid;
		public Color ShadowColor = Color.FromArgb(128, 0, 0, 0);
		public Color BackGradientEndColor { get; set; } = Color.Empty;
		public GradientType BackGradientType { get; set; } = GradientType.None;
		public ChartHatchStyle BackHatchStyle { get; set; } = ChartHatchStyle.None;
		public int YValuesPerPoint = 1;
		public bool ShowLabelAsValue;
		internal string GetLegendName() { return GetCaption(); }
		public bool XValueIndexed;
		public ChartValueTypes XValueType = ChartValueTypes.Auto, YValueType = ChartValueTypes.Auto;
		internal ChartValueTypes XValueTypeInternal = ChartValueTypes.Auto, YValueTypeInternal = ChartValueTypes.Auto;
		internal bool _setXAuto, _setYAuto;

		/// <summary>The chart type as its enumeration value.</summary>
		public SeriesChartType Type
		{
			get
			{
				SeriesChartType type;
				return Enum.TryParse(ChartType, true, out type) ? type : SeriesChartType.Column;
			}
			set { ChartType = GetSeriesType(value); }
		}

		internal static string GetSeriesType(SeriesChartType type) { return type.ToString(); }

		/// <summary>A custom attribute ("Name=value" pairs of CustomAttributes); null when not set.</summary>
		public string this[string name]
		{
			get
			{
				foreach (KeyValuePair<string, string> pair in Attributes())
					if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
						return pair.Value;
				return null;
			}
			set
			{
				var list = Attributes();
				list.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
				list.Add(new KeyValuePair<string, string>(name, value));
				CustomAttributes = string.Join(", ", list.ConvertAll(p => p.Key + "=" + p.Value));
			}
		}

		List<KeyValuePair<string, string>> Attributes()
		{
			var list = new List<KeyValuePair<string, string>>();
			foreach (string pair in (CustomAttributes ?? "").Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					list.Add(new KeyValuePair<string, string>(pair.Substring(0, eq).Trim(), pair.Substring(eq + 1).Trim()));
			}
			return list;
		}

		public bool IsAttributeSet(string name) { return Attributes().Exists(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)); }

		public void DeleteAttribute(string name)
		{
			var list = Attributes();
			list.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
			CustomAttributes = string.Join(", ", list.ConvertAll(p => p.Key + "=" + p.Value));
		}

		/// <summary>The text the legend shows for the series.</summary>
		internal string GetCaption() { return string.IsNullOrEmpty(LegendText) ? Name : LegendText; }
		/// <summary>
		/// Empty in this stub, so XValueType, YValueType and the _setXAuto and _setYAuto flags stay
		/// as they are; the engine's method instead puts value types it chose by itself back to
		/// Auto.
		/// </summary>
		internal void ResetAutoValues() { }
	}

	public partial class SeriesCollection
	{
		public int GetIndex(string name) { return FindIndex(s => s.Name == name); }

		/// <summary>A series by name or by index, as the engine's data manager is asked.</summary>
		internal Series this[object key] { get { return key is string ? this[(string)key] : base[(int)key]; } }

		public Series this[string name]
		{
			get
			{
				int index = GetIndex(name);
				if (index < 0)
					throw new ArgumentException("No series named '" + name + "'.");
				return this[index];
			}
		}
	}

	public partial class DataPoint
	{
		internal Series series;
		internal bool emptyPoint, selectedPoint, chartAreaPoint;
		internal System.Collections.Hashtable properties = new System.Collections.Hashtable();

		public DataPoint() { }
		public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
	}

	public partial class DataPointCollection
	{
		internal List<DataPoint> items { get { return this; } }

		public DataPoint FindMaxValue(string valueName = "Y")
		{
			DataPoint max = null;
			foreach (DataPoint p in this)
				if (max == null || Value(p, valueName) > Value(max, valueName))
					max = p;
			return max;
		}

		public DataPoint FindMinValue(string valueName = "Y")
		{
			DataPoint min = null;
			foreach (DataPoint p in this)
				if (min == null || Value(p, valueName) < Value(min, valueName))
					min = p;
			return min;
		}

		/// <summary>The value named "X", "Y" or "Yn" of a point.</summary>
		static double Value(DataPoint p, string valueName)
		{
			if (valueName == "X")
				return p.XValue;
			int index = valueName.Length > 1 ? int.Parse(valueName.Substring(1)) - 1 : 0;
			return p.YValues[System.Math.Min(System.Math.Max(index, 0), p.YValues.Length - 1)];
		}
	}
}
