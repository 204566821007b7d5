// Stand-in for the chart engine's services that the chart library's toolbar, commands and callbacks
// call: the colour palettes, the chart serializer (the chart's settings as XML, all or appearance
// only), the callback argument separators, the data manipulator's financial formulas, the chart type
// registry, the border skin factory and the value formatter.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using ChartCommands;

namespace Dundas.Charting.WebControl
{
	public enum ChartColorPalette
	{
		None, Default, Dundas, DundasDark, Pastel, Excel, Light, Chocolate, Fire, EarthTones, GrayScale, SemiTransparent, Berry,
		SeaGreen, BrightPastel, LightSteelBlue, ExcelLike, LightBeige, GreenBlue, AcidWash, ArtDeco, Kindergarten, MilkShake, MidDay,
		RainbowVapors, Tanzanite, Tan, Vegas, WaterLilies
	}

	public enum SerializationContent { Default, All, Appearance, Data }

	public enum SerializationFormat { Xml, Binary }

	/// <summary>The callback argument's separators, as the callback manager splits them (through the code's own decoder).</summary>
	internal static class CallbackArgument
	{
		internal static string DefaultBegin { get { return StringDecoder.Decode("ᓌᓖᓍ"); } }
		internal static string ParameterSeparator { get { return StringDecoder.Decode("ᓌᓖᓍ") + StringDecoder.Decode("ᒣᒣ"); } }
		internal static string ParameterDelimDelim { get { return StringDecoder.Decode("ᓧᓧ"); } }
		internal static string CommandBodySeperator { get { return StringDecoder.Decode("ᒩ"); } }
	}

	/// <summary>
	/// Saves and loads the chart's settings: as XML through the library's XmlObjectSerializer (the chart's properties, filtered by
	/// SerializableContent and NonSerializableContent) with the series data beside them unless only the appearance is asked for;
	/// in the binary format (the callback state; the library holds no binary serializer) in a form of its own.
	/// </summary>
	public partial class ChartSerializer
	{
		readonly Chart chart;
		internal ChartSerializer(Chart chart) { this.chart = chart; }

		public SerializationContent Content { get; set; } = SerializationContent.Default;
		public SerializationFormat Format { get; set; } = SerializationFormat.Xml;
		public string SerializableContent { get; set; } = string.Empty;
		public string NonSerializableContent { get; set; } = string.Empty;
		public bool TemplateMode { get; set; }
		public bool IgnoreUnknownXmlAttributes { get; set; }

		bool Appearance { get { return Content == SerializationContent.Appearance; } }

		XmlObjectSerializer XmlSerializer()
		{
			return new XmlObjectSerializer { IncludeFilter = SerializableContent, ExcludeFilter = NonSerializableContent, SerializeAsAttribute = IgnoreUnknownXmlAttributes };
		}

		public void Save(Stream stream)
		{
			var doc = new XmlDocument();
			if (Format == SerializationFormat.Xml)
			{
				using (var xml = new MemoryStream())
				{
					XmlSerializer().Serialize(chart, xml);
					doc.Load(xml);
				}
				if (!Appearance)
					SaveSeries(doc.DocumentElement);
				doc.Save(stream);
				return;
			}
			XmlElement root = doc.CreateElement("Chart");
			doc.AppendChild(root);
			root.SetAttribute("Palette", chart.Palette.ToString());
			root.SetAttribute("ChartAppearance", chart.ChartAppearance);
			using (var skin = new MemoryStream())
			{
				new XmlObjectSerializer().Serialize(chart.BorderSkin, skin);
				var skinDoc = new XmlDocument();
				skinDoc.Load(skin);
				root.AppendChild(doc.ImportNode(skinDoc.DocumentElement, true));
			}
			foreach (ChartArea area in chart.ChartAreas)
			{
				XmlElement a = Child(root, "ChartArea", area.Name);
				a.SetAttribute("Enable3D", area.Area3DStyle.Enable3D.ToString());
				a.SetAttribute("Clustered", area.Area3DStyle.Clustered.ToString());
				a.SetAttribute("RightAngleAxes", area.Area3DStyle.RightAngleAxes.ToString());
				a.SetAttribute("XAngle", area.Area3DStyle.XAngle.ToString(CultureInfo.InvariantCulture));
				a.SetAttribute("YAngle", area.Area3DStyle.YAngle.ToString(CultureInfo.InvariantCulture));
				a.SetAttribute("Perspective", area.Area3DStyle.Perspective.ToString(CultureInfo.InvariantCulture));
				foreach (Axis axis in area.Axes)
				{
					XmlElement x = Child(a, "Axis", axis.Name);
					x.SetAttribute("MajorGrid", axis.MajorGrid.Enabled.ToString());
					x.SetAttribute("MinorGrid", axis.MinorGrid.Enabled.ToString());
					x.SetAttribute("Reverse", axis.Reverse.ToString());
					x.SetAttribute("Interlaced", axis.Interlaced.ToString());
				}
			}
			foreach (Legend legend in chart.Legends)
				Child(root, "Legend", legend.Name).SetAttribute("Enabled", legend.Enabled.ToString());
			if (!Appearance)
			{
				foreach (Title title in chart.Titles)
					Child(root, "Title", title.Text);
				SaveSeries(root);
			}
			SaveDialogSettings(root);
			doc.Save(stream);
		}

		void SaveSeries(XmlElement root)
		{
			XmlDocument doc = root.OwnerDocument;
			foreach (Series series in chart.Series)
			{
				XmlElement s = Child(root, "Series", series.Name);
				s.SetAttribute("ChartType", series.ChartType);
				s.SetAttribute("ChartArea", series.ChartArea);
				s.SetAttribute("LegendText", series.LegendText);
				s.SetAttribute("CustomAttributes", series.CustomAttributes);
				s.SetAttribute("Color", ColorTranslator.ToHtml(series.Color));
				foreach (DataPoint point in series.Points)
				{
					XmlElement p = doc.CreateElement("Point");
					p.SetAttribute("X", point.XValue.ToString("R", CultureInfo.InvariantCulture));
					p.SetAttribute("Label", point.AxisLabel);
					p.SetAttribute("Y", string.Join(";", Array.ConvertAll(point.YValues, v => v.ToString("R", CultureInfo.InvariantCulture))));
					s.AppendChild(p);
				}
			}
		}

		static XmlElement Child(XmlElement parent, string name, string key)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			e.SetAttribute("Name", key);
			parent.AppendChild(e);
			return e;
		}

		public void Load(TextReader reader)
		{
			var doc = new XmlDocument();
			doc.Load(reader);
			Load(doc);
		}

		public void Load(Stream stream)
		{
			var doc = new XmlDocument();
			doc.Load(stream);
			Load(doc);
		}

		void Load(XmlDocument doc)
		{
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "Chart")
				throw new InvalidOperationException("The stream does not hold a saved chart.");
			if (Format == SerializationFormat.Xml)
			{
				// The series data is this stand-in's part: taken out before the library's serializer reads the chart's properties.
				var data = new List<XmlElement>();
				foreach (XmlElement s in root.SelectNodes("Series"))
					data.Add(s);
				foreach (XmlElement s in data)
					root.RemoveChild(s);
				XmlSerializer().Deserialize(chart, new XmlNodeReader(doc));
				if (!Appearance && data.Count > 0)
					LoadSeries(data);
				chart.BindElements();
				return;
			}
			chart.Palette = (ChartColorPalette)Enum.Parse(typeof(ChartColorPalette), root.GetAttribute("Palette"));
			chart.ChartAppearance = root.GetAttribute("ChartAppearance");
			XmlNode borderSkin = root.SelectSingleNode("BorderSkinAttributes");
			if (borderSkin != null)
				new XmlObjectSerializer().Deserialize(chart.BorderSkin, new XmlNodeReader(borderSkin));
			foreach (XmlElement a in root.SelectNodes("ChartArea"))
			{
				ChartArea area = chart.ChartAreas.FindByName(a.GetAttribute("Name"));
				if (area == null)
					continue;
				area.Area3DStyle.Enable3D = bool.Parse(a.GetAttribute("Enable3D"));
				area.Area3DStyle.Clustered = bool.Parse(a.GetAttribute("Clustered"));
				area.Area3DStyle.RightAngleAxes = bool.Parse(a.GetAttribute("RightAngleAxes"));
				area.Area3DStyle.XAngle = int.Parse(a.GetAttribute("XAngle"), CultureInfo.InvariantCulture);
				area.Area3DStyle.YAngle = int.Parse(a.GetAttribute("YAngle"), CultureInfo.InvariantCulture);
				area.Area3DStyle.Perspective = int.Parse(a.GetAttribute("Perspective"), CultureInfo.InvariantCulture);
				foreach (XmlElement x in a.SelectNodes("Axis"))
					foreach (Axis axis in area.Axes)
						if (axis.Name == x.GetAttribute("Name"))
						{
							axis.MajorGrid.Enabled = bool.Parse(x.GetAttribute("MajorGrid"));
							axis.MinorGrid.Enabled = bool.Parse(x.GetAttribute("MinorGrid"));
							axis.Reverse = bool.Parse(x.GetAttribute("Reverse"));
							axis.Interlaced = bool.Parse(x.GetAttribute("Interlaced"));
						}
			}
			foreach (XmlElement l in root.SelectNodes("Legend"))
			{
				Legend legend = chart.Legends.FindByName(l.GetAttribute("Name"));
				if (legend != null)
					legend.Enabled = bool.Parse(l.GetAttribute("Enabled"));
			}
			LoadDialogSettings(root);
			if (Appearance || root.SelectNodes("Series").Count == 0)
				return;
			chart.Titles.Clear();
			foreach (XmlElement t in root.SelectNodes("Title"))
				chart.Titles.Add(new Title(t.GetAttribute("Name")));
			LoadSeries(root.SelectNodes("Series"));
			LoadDialogSettings(root);
			chart.BindElements();
		}

		void LoadSeries(System.Collections.IEnumerable data)
		{
			chart.Series.Clear();
			foreach (XmlElement s in data)
			{
				var series = new Series(s.GetAttribute("Name"))
				{
					ChartType = s.GetAttribute("ChartType"), ChartArea = s.GetAttribute("ChartArea"), LegendText = s.GetAttribute("LegendText"),
					CustomAttributes = s.GetAttribute("CustomAttributes"), Color = ColorTranslator.FromHtml(s.GetAttribute("Color")),
				};
				foreach (XmlElement p in s.SelectNodes("Point"))
					series.Points.Add(new DataPoint
					{
						XValue = double.Parse(p.GetAttribute("X"), CultureInfo.InvariantCulture), AxisLabel = p.GetAttribute("Label"),
						YValues = Array.ConvertAll(p.GetAttribute("Y").Split(';'), v => double.Parse(v, CultureInfo.InvariantCulture)),
					});
				chart.Series.Add(series);
			}
		}

		/// <summary>Resets the appearance: default palette and series colours; the appearance style's name set before stays.</summary>
		public void Reset()
		{
			chart.Palette = ChartColorPalette.Default;
			foreach (Series series in chart.Series)
				series.Color = Color.Empty;
		}
	}

	public enum FinancialFormula
	{
		MovingAverage, ExponentialMovingAverage, TriangularMovingAverage, WeightedMovingAverage, Forecasting, TypicalPrice,
		MedianPrice, WeightedClose, Envelopes, BollingerBands
	}

	/// <summary>The chart's data manipulator: a financial formula makes output series from an input series.</summary>
	public partial class DataManipulator
	{
		readonly Chart chart;
		internal DataManipulator(Chart chart) { this.chart = chart; }
		public bool StartFromFirst { get; set; }

		/// <summary>
		/// Runs a formula. inputSeries is "Series:Y" or "Series:Y,Series:Y2,..." (high, low and close for the price formulas);
		/// outputSeries "Name:Y[,Name:Y]". parameters is the period (and for envelopes and bands the shift or deviation).
		/// Forecasting is not computed here: it is refused.
		/// </summary>
		public void FormulaFinancial(FinancialFormula formula, string parameters, string inputSeries, string outputSeries)
		{
			if (formula == FinancialFormula.Forecasting)
				throw new NotSupportedException("The formula Forecasting is not computed.");
			string[] inputs = inputSeries.Split(',');
			Series input = chart.Series[inputs[0].Split(':')[0].Trim()];
			bool price = formula == FinancialFormula.MedianPrice || formula == FinancialFormula.TypicalPrice || formula == FinancialFormula.WeightedClose;
			if (price && inputs.Length < (formula == FinancialFormula.MedianPrice ? 2 : 3))
				throw new ArgumentException("The formula " + formula + " takes the high, low" + (formula == FinancialFormula.MedianPrice ? "" : " and close") + " values.");
			string[] ps = (parameters ?? "").Split(',');
			int period = price ? 1 : 2;
			if (!price && ps[0].Trim() != "")
				period = int.Parse(ps[0].Trim(), CultureInfo.InvariantCulture);
			double extra = ps.Length > 1 && ps[1].Trim() != "" ? double.Parse(ps[1].Trim(), CultureInfo.InvariantCulture) : 2;
			if (period < 1 || input.Points.Count < period)
				throw new ArgumentException("The formula " + formula + " needs at least " + period + " points.");
			string[] outputs = outputSeries.Split(',');
			var values = new List<double>();
			for (int i = 0; i < input.Points.Count; i++)
			{
				double first = Value(inputs[0], i);
				values.Add(formula == FinancialFormula.MedianPrice ? (first + Value(inputs[1], i)) / 2
					: formula == FinancialFormula.TypicalPrice ? (first + Value(inputs[1], i) + Value(inputs[2], i)) / 3
					: formula == FinancialFormula.WeightedClose ? (first + Value(inputs[1], i) + 2 * Value(inputs[2], i)) / 4 : first);
			}
			// The simple moving average at each point, over as many points as the period holds up to it (the triangular one averages these).
			var means = new List<double>();
			for (int i = 0; i < values.Count; i++)
			{
				double sum = 0;
				for (int k = Math.Max(0, i - period + 1); k <= i; k++)
					sum += values[k];
				means.Add(sum / (i - Math.Max(0, i - period + 1) + 1));
			}
			for (int o = 0; o < outputs.Length; o++)
			{
				Series output = chart.Series[outputs[o].Split(':')[0].Trim()];
				output.Points.Clear();
				double ema = 0;
				for (int i = StartFromFirst ? 0 : (formula == FinancialFormula.TriangularMovingAverage ? 2 : 1) * (period - 1); i < values.Count; i++)
				{
					int from = Math.Max(0, i - period + 1), n = i - from + 1;
					double mean = means[i], sq = 0, weighted = 0, ofMeans = 0;
					for (int k = from; k <= i; k++)
					{
						sq += (values[k] - mean) * (values[k] - mean);
						weighted += (k - from + 1) * values[k];
						ofMeans += means[k];
					}
					// The exponential average starts from the simple one of the first period, then weighs each value by 2 / (period + 1).
					ema = i < period ? mean : ema + 2.0 / (period + 1) * (values[i] - ema);
					double value = formula == FinancialFormula.WeightedMovingAverage ? weighted / (n * (n + 1) / 2.0)
						: formula == FinancialFormula.ExponentialMovingAverage ? ema
						: formula == FinancialFormula.TriangularMovingAverage ? ofMeans / n : mean;
					if (formula == FinancialFormula.BollingerBands)
						value = mean + (o == 0 ? 1 : -1) * extra * Math.Sqrt(sq / n);
					else if (formula == FinancialFormula.Envelopes)
						value = mean * (1 + (o == 0 ? 1 : -1) * extra / 100);
					output.Points.Add(new DataPoint(input.Points[i].XValue, value) { AxisLabel = input.Points[i].AxisLabel });
				}
			}
		}

		/// <summary>The Y value that "Series:Yn" names (Y, the first, when none is named) of the point at index i.</summary>
		double Value(string input, int i)
		{
			string[] nameAndY = input.Split(':');
			double[] y = chart.Series[nameAndY[0].Trim()].Points[i].YValues;
			string n = nameAndY.Length > 1 && nameAndY[1].Trim().Length > 1 ? nameAndY[1].Trim().Substring(1) : "";
			return y[Math.Min(n == "" ? 0 : int.Parse(n, CultureInfo.InvariantCulture) - 1, y.Length - 1)];
		}
	}

	/// <summary>Formats a value of a chart element as text.</summary>
	internal static class ValueConverter
	{
		internal static string FormatValue(Chart chart, object obj, double value, string format, ChartValueTypes valueType, ChartElementType elementType)
		{
			if (valueType == ChartValueTypes.DateTime || valueType == ChartValueTypes.Date || valueType == ChartValueTypes.Time)
				return DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(format) ? "G" : format, CultureInfo.CurrentCulture);
			return value.ToString(format ?? string.Empty, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>Draws a border skin around an area (the chart type issue brings the skins).</summary>
	internal partial class BorderSkinFactory
	{
		readonly Dictionary<string, BorderPainter> skins = new Dictionary<string, BorderPainter>();
		internal BorderPainter GetSkin(string name)
		{
			BorderPainter skin;
			return skins.TryGetValue(name, out skin) ? skin : null;
		}
	}
}

namespace Dundas.Charting.WebControl.ChartTypes
{
	/// <summary>A chart type as the chart type registry holds it.</summary>
	internal partial interface IChartType
	{
		bool SwitchValueAxes { get; }
		Image GetImage(ChartTypeRegistry registry);
	}

	/// <summary>The chart types the chart knows by name.</summary>
	internal partial class ChartTypeRegistry
	{
		internal IChartType GetChartType(SeriesChartType type) { return GetChartType(type.ToString()); }

		internal IChartType GetChartType(string name)
		{
			if (FindRegistered(name) != null)
				return FindRegistered(name);
			SeriesChartType type;
			if (!Enum.TryParse(name, true, out type))
				throw new ArgumentException("Chart type '" + name + "' is not known.");
			return new PlainChartType(type);
		}

		class PlainChartType : IChartType
		{
			readonly SeriesChartType type;
			internal PlainChartType(SeriesChartType type) { this.type = type; }
			public bool SwitchValueAxes { get { return type.ToString().Contains("Bar"); } }
			public bool Stacked { get { return false; } }
			public Image GetImage(ChartTypeRegistry registry) { return Chart.DrawTypeIcon(type); }
			public string Name { get { return type.ToString(); } }
			/// <summary>The chart's plain drawing draws these types itself (Chart.DrawArea).</summary>
			public void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw) { }
		}
	}
}
