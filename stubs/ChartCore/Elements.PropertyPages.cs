// Stand-in for the chart engine's members that the property dialog (PropertyPages and its
// tabs) reads and sets: the settings of titles, legends, axes, 3D areas and series labels, kept as the
// dialog sets them (and saved with the chart's state); the ranges the engine checks are checked here too.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Dundas.Charting.WebControl
{
	public enum AxisEnabled { Auto, True, False }
	public enum LightStyle { None, Simplistic, Realistic }
	public enum LegendStyle { Column, Row, Table }
	public enum LabelAlignmentAttribute { Auto, Top, Bottom, Right, Left, TopLeft, TopRight, BottomLeft, BottomRight, Center }
	public enum BarValueLabelDrawingStyle { Outside, Left, Center, Right }
	public enum PieLabelStyle { Inside, Outside, Disabled }
	public enum FunnelLabelStyle { Inside, Outside, OutsideInColumn, Disabled }

	public partial class Title
	{
		public Color Color { get; set; } = Color.Black;
		public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
		public Color BorderColor { get; set; } = Color.Empty;
		public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.NotSet;
		public int BorderWidth { get; set; } = 1;
		public Color BackColor { get; set; } = Color.Empty;
		public Color BackGradientEndColor { get; set; } = Color.Empty;
		public GradientType BackGradientType { get; set; } = GradientType.None;
		public ChartHatchStyle BackHatchStyle { get; set; } = ChartHatchStyle.None;
		public Docking Docking = Docking.Top;
		public ContentAlignment Alignment = ContentAlignment.MiddleCenter;
		public readonly ElementPosition Position = new ElementPosition();
	}

	public partial class TitleCollection
	{
		public Title Add(string text)
		{
			Title title = new Title(text);
			Add(title);
			return title;
		}
	}

	public partial class Legend
	{
		public LegendDocking Docking { get; set; } = LegendDocking.Right;
		public StringAlignment Alignment = StringAlignment.Near;
		public bool DockInsideChartArea;
		public string DockToChartArea { get; set; } = "NotSet";
		public bool AutoFitText { get; set; }
		public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
		public ChartHatchStyle BackHatchStyle { get; set; } = ChartHatchStyle.None;
		public LegendStyle LegendStyle = LegendStyle.Table;
		public readonly ElementPosition Position = new ElementPosition();
	}

	public partial class Axis
	{
		public bool Margin = true;
		public Font TitleFont { get; set; } = new Font("Microsoft Sans Serif", 8);
		public Color TitleColor { get; set; } = Color.Black;
		internal AxisName axisType { get { return Type; } }

		/// <summary>The value type of the axis: the X or Y value type of the first series in its area.</summary>
		internal ChartValueTypes GetAxisValuesType()
		{
			if (chartArea != null && chartArea.chart != null)
				foreach (Series series in chartArea.chart.Series)
					if (series.ChartArea == chartArea.Name)
						return Type == AxisName.X || Type == AxisName.X2 ? series.XValueType : series.YValueType;
			return ChartValueTypes.Double;
		}
	}

	public partial class Grid
	{
		internal Axis axis;
	}

	public partial class ChartArea3DStyle
	{
		public LightStyle Light = LightStyle.Simplistic;
	}

	public partial class SmartLabelsStyle
	{
		public bool Enabled = true;
	}

	public partial class Series
	{
		int fontAngle;
		public bool Enabled = true;
		public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
		public Color FontColor { get; set; } = Color.Black;
		[System.ComponentModel.Editor(typeof(Design.LabelFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string LabelFormat { get; set; } = "";
		public readonly SmartLabelsStyle SmartLabels = new SmartLabelsStyle();

		/// <summary>The angle of the point labels, from -90 to 90 degrees.</summary>
		public int FontAngle
		{
			get { return fontAngle; }
			set
			{
				if (value < -90 || value > 90)
					throw new ArgumentOutOfRangeException("value", "Angle of the labels must be in the range from -90 to 90 degrees.");
				fontAngle = value;
			}
		}

		public void SetAttribute(string name, string value) { this[name] = value; }
	}

	public partial class ChartSerializer
	{
		/// <summary>Keeps what the property dialog sets beside the chart's other settings.</summary>
		void SaveDialogSettings(XmlElement root)
		{
			XmlElement dialog = Child(root, "Dialog", "");
			Set(dialog, chart);
			foreach (Legend legend in chart.Legends)
				Set(Child(dialog, "Legend", legend.Name), legend, "Docking", legend.Docking, "Alignment", legend.Alignment, "DockInsideChartArea", legend.DockInsideChartArea, "LegendStyle", legend.LegendStyle);
			foreach (ChartArea area in chart.ChartAreas)
			{
				Set(Child(dialog, "Area", area.Name), area, "PointDepth", area.Area3DStyle.PointDepth, "PointGapDepth", area.Area3DStyle.PointGapDepth);
				foreach (Axis axis in area.Axes)
					Set(Child(dialog, "Axis", area.Name + "/" + axis.Name), axis, "Title", axis.Title, "Format", axis.LabelStyle.Format, "Margin", axis.Margin, "Enabled", axis.Enabled);
			}
			for (int i = 0; i < chart.Titles.Count; i++)
				Set(Child(dialog, "Title", i.ToString(CultureInfo.InvariantCulture)), chart.Titles[i], "Docking", chart.Titles[i].Docking, "Alignment", chart.Titles[i].Alignment, "Color", ColorTranslator.ToHtml(chart.Titles[i].Color));
			foreach (Series series in chart.Series)
				Set(Child(dialog, "Series", series.Name), series, "LabelFormat", series.LabelFormat, "ShowLabelAsValue", series.ShowLabelAsValue, "FontAngle", series.FontAngle,
					"SmartLabels", series.SmartLabels.Enabled);
		}

		/// <summary>The members that the dialog's tabs set by name (Appearance) or that have no place above; each element keeps those it has.</summary>
		static readonly string[] DialogMembers = {
			"BackGradientEndColor", "BackGradientType", "BackHatchStyle", "BorderLineColor", "BorderLineStyle", "BorderLineWidth", "BorderColor", "BorderStyle",
			"BorderWidth", "BackColor", "FontColor", "Font", "AutoFitText", "DockToChartArea", "TitleColor", "TitleFont" };

		static void Set(XmlElement element, object owner, params object[] nameValues)
		{
			for (int i = 0; i < nameValues.Length; i += 2)
				element.SetAttribute((string)nameValues[i], Convert.ToString(nameValues[i + 1], CultureInfo.InvariantCulture));
			foreach (PropertyDescriptor property in DialogMembersOf(owner))
				element.SetAttribute(property.Name, property.Converter.ConvertToInvariantString(property.GetValue(owner)));
		}

		static void Restore(XmlElement element, object owner)
		{
			foreach (PropertyDescriptor property in DialogMembersOf(owner))
				if (element.HasAttribute(property.Name))
					property.SetValue(owner, property.Converter.ConvertFromInvariantString(element.GetAttribute(property.Name)));
		}

		static System.Collections.Generic.IEnumerable<PropertyDescriptor> DialogMembersOf(object owner)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(owner);
			foreach (string name in DialogMembers)
				if (properties[name] != null && !properties[name].IsReadOnly)
					yield return properties[name];
		}

		void LoadDialogSettings(XmlElement root)
		{
			if (root["Dialog"] != null)
				Restore(root["Dialog"], chart);
			foreach (XmlElement e in root.SelectNodes("Dialog/*"))
			{
				string name = e.GetAttribute("Name");
				Func<string, string> a = e.GetAttribute;
				switch (e.Name)
				{
					case "Legend":
						Legend legend = chart.Legends.FindByName(name);
						if (legend == null) break;
						Restore(e, legend);
						legend.Docking = (LegendDocking)Enum.Parse(typeof(LegendDocking), a("Docking"));
						legend.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), a("Alignment"));
						legend.DockInsideChartArea = bool.Parse(a("DockInsideChartArea"));
						legend.LegendStyle = (LegendStyle)Enum.Parse(typeof(LegendStyle), a("LegendStyle"));
						break;
					case "Area":
						ChartArea area = chart.ChartAreas.FindByName(name);
						if (area == null) break;
						Restore(e, area);
						area.Area3DStyle.PointDepth = int.Parse(a("PointDepth"), CultureInfo.InvariantCulture);
						area.Area3DStyle.PointGapDepth = int.Parse(a("PointGapDepth"), CultureInfo.InvariantCulture);
						break;
					case "Axis":
						string[] names = name.Split('/');
						ChartArea owner = chart.ChartAreas.FindByName(names[0]);
						if (owner == null) break;
						foreach (Axis axis in owner.Axes)
							if (axis.Name == names[1])
							{
								Restore(e, axis);
								axis.Title = a("Title");
								axis.LabelStyle.Format = a("Format");
								axis.Margin = bool.Parse(a("Margin"));
								axis.Enabled = (AxisEnabled)Enum.Parse(typeof(AxisEnabled), a("Enabled"));
							}
						break;
					case "Title":
						int index = int.Parse(name, CultureInfo.InvariantCulture);
						if (index >= chart.Titles.Count) break;
						Restore(e, chart.Titles[index]);
						chart.Titles[index].Docking = (Docking)Enum.Parse(typeof(Docking), a("Docking"));
						chart.Titles[index].Alignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), a("Alignment"));
						chart.Titles[index].Color = ColorTranslator.FromHtml(a("Color"));
						break;
					case "Series":
						if (chart.Series.GetIndex(name) < 0) break;
						Series series = chart.Series[name];
						series.LabelFormat = a("LabelFormat");
						series.ShowLabelAsValue = bool.Parse(a("ShowLabelAsValue"));
						series.FontAngle = int.Parse(a("FontAngle"), CultureInfo.InvariantCulture);
						series.SmartLabels.Enabled = bool.Parse(a("SmartLabels"));
						Restore(e, series);
						break;
				}
			}
		}

		bool editorMode;
		/// <summary>In editor mode the dialog's saves go to its own streams.</summary>
		internal void SetEditorMode(bool mode) { editorMode = mode; }

		public void Save(TextWriter writer)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				Save(stream);
				writer.Write(System.Text.Encoding.UTF8.GetString(stream.ToArray()));
			}
		}
	}

	public partial class ChartHttpHandler
	{
		internal static string GetResourceUrl(string resourceName, Chart chart) { return GetResourceAsUrl(resourceName, chart); }
		internal static string GetChartCommandImageUrl(Command command) { return GetHandlerURL(command); }
	}

	public partial class Command
	{
		public bool IsEnabled(object context) { return IsEnabled(context, null); }
		public CommandResult Execute(object context) { return Execute(context, null); }
	}
}
