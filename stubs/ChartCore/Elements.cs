// Stand-in for the chart engine's elements that the chart library's toolbar and commands reach
// (ChartArea, Axis, Grid, Legend, Title, Annotation and their named collections): they keep what
// the commands set, and Chart's plain PNG shows it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	/// <summary>A list of named elements, found by name.</summary>
	public class NamedCollection<T> : List<T> where T : class, INamed
	{
		public int GetIndex(string name)
		{
			return FindIndex(e => e.Name == name);
		}

		// Named apart from the list's own "Item" indexer, so that the library's serializer finds one Item property.
		[System.Runtime.CompilerServices.IndexerName("ByName")]
		public T this[string name]
		{
			get
			{
				int index = GetIndex(name);
				if (index < 0)
					throw new ArgumentException("No element named '" + name + "'.");
				return this[index];
			}
		}

		public T FindByName(string name)
		{
			int index = GetIndex(name);
			return index < 0 ? null : this[index];
		}
	}

	public interface INamed { string Name { get; } }

	public partial class Grid
	{
		public bool Enabled { get; set; } = true;
		public Color LineColor = Color.Black;
		public ChartDashStyle LineStyle = ChartDashStyle.Solid;
		public int LineWidth = 1;
	}

	public partial class TickMark : Grid
	{
		public float Size = 1;
	}

	public partial class LabelStyle
	{
		public Color FontColor = Color.Black;
		[Editor(typeof(Design.LabelFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Format { get; set; } = "";
	}

	public enum AxisName { X, Y, X2, Y2 }

	public partial class Axis : INamed
	{
		internal string name;
		internal ChartArea chartArea;
		/// <summary>
		/// The axis's chart is always null in this stub; in the chart engine an axis reaches the
		/// chart that holds it.
		/// </summary>
		internal Chart chart { get { return null; } }
		public Axis(string name) { this.name = name; CustomLabels = new CustomLabelsCollection(this); View = new AxisScaleView(this); ScrollBar.axis = this; }
		public AxisName Type { get { return (AxisName)Enum.Parse(typeof(AxisName), name); } }
		public readonly CustomLabelsCollection CustomLabels;
		public readonly LabelStyle LabelStyle = new LabelStyle();
		public readonly TickMark MajorTickMark = new TickMark(), MinorTickMark = new TickMark { Enabled = false };
		public readonly AxisScaleView View;
		public Color LineColor = Color.Black;
		public ChartDashStyle LineStyle = ChartDashStyle.Solid;
		[TypeConverter(typeof(Design.AxisMinMaxValueConverter))]
		public double Minimum { get; set; } = double.NaN;
		[TypeConverter(typeof(Design.AxisMinMaxValueConverter))]
		public double Maximum { get; set; } = double.NaN;
		public string Name { get { return name; } }
		public string Title { get; set; } = "";
		public bool Reverse { get; set; }
		public bool Interlaced { get; set; }
		public AxisEnabled Enabled = AxisEnabled.Auto;
		public Grid MajorGrid { get; set; } = new Grid();
		public Grid MinorGrid { get; set; } = new Grid { Enabled = false };
	}

	public partial class ChartArea3DStyle
	{
		public bool Enable3D { get; set; }
		public bool Clustered { get; set; }
		public bool RightAngleAxes { get; set; } = true;
		public int XAngle { get; set; } = 30;
		public int YAngle { get; set; } = 30;
		public int Perspective { get; set; }
		public int PointDepth = 100;
		public int PointGapDepth = 100;
		public int WallWidth = 7;
	}

	/// <summary>The series bound to a chart area.</summary>
	public partial class ChartAreaAxes
	{
		internal Chart chart;
		internal string areaName;
		internal List<string> GetSeriesNames()
		{
			var names = new List<string>();
			if (chart != null)
				foreach (Series series in chart.Series)
					if (series.ChartArea == areaName)
						names.Add(series.Name);
			return names;
		}
	}

	public partial class ChartArea : ChartAreaAxes, INamed
	{
		string name;
		public ChartArea() : this("Default") { }
		public ChartArea(string name)
		{
			this.name = name; areaName = name;
			foreach (Axis axis in Axes)
				axis.chartArea = this;
		}
		public string Name { get { return name; } set { name = value; areaName = value; } }
		public bool Visible = true;
		public Color BackGradientEndColor { get; set; } = Color.Empty;
		public Color BorderColor { get; set; } = Color.Empty;
		public GradientType BackGradientType { get; set; } = GradientType.None;
		public ChartHatchStyle BackHatchStyle { get; set; } = ChartHatchStyle.None;
		public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.NotSet;
		public int BorderWidth { get; set; } = 1;
		public int ShadowOffset;
		internal bool isCircularArea;
		/// <summary>
		/// GetPosition always gives a new default position, and the area's layout, perspective and
		/// controller methods below have empty bodies in this stub; in the chart engine they work
		/// out the area's place, size and 3D projection before it is drawn.
		/// </summary>
		internal ElementPosition GetPosition() { return new ElementPosition(); }
		internal void ResetAxes() { }
		internal void CalculateAreaSize() { }
		internal void PlaceControllers() { }
		internal void Calculate3DPerspective(ChartGraphics graph) { }
		internal void InitializeControllers() { }
		internal void RecalculateControllers() { }
		public Axis AxisX { get; set; } = new Axis("X");
		public Axis AxisY { get; set; } = new Axis("Y");
		public Axis AxisX2 { get; set; } = new Axis("X2");
		public Axis AxisY2 { get; set; } = new Axis("Y2");
		[Utilities.SerializationVisibility(Utilities.SerializationVisibility.Hidden)]
		public Axis[] Axes { get { return new[] { AxisX, AxisY, AxisX2, AxisY2 }; } }
		public ChartArea3DStyle Area3DStyle { get; set; } = new ChartArea3DStyle();
		public Color BackColor { get; set; } = Color.Empty;
	}

	public class ChartAreaCollection : NamedCollection<ChartArea>
	{
		public ChartArea Add(string name)
		{
			var area = new ChartArea(name);
			Add(area);
			return area;
		}
	}

	public partial class Legend : INamed
	{
		string name;
		public Legend() : this("Default") { }
		public Legend(string name) { this.name = name; }
		public string Name { get { return name; } set { name = value; } }
		public bool Enabled { get; set; } = true;
		public Color BackColor { get; set; } = Color.Empty;
		public Color BackGradientEndColor { get; set; } = Color.Empty;
		public Color BorderColor { get; set; } = Color.Empty;
		public Color FontColor { get; set; } = Color.Black;
		public Color ShadowColor = Color.FromArgb(128, 0, 0, 0);
		public GradientType BackGradientType { get; set; } = GradientType.None;
		public ChartDashStyle BorderStyle { get; set; } = ChartDashStyle.Solid;
		public int BorderWidth { get; set; } = 1;
		public int ShadowOffset;
	}

	public class LegendCollection : NamedCollection<Legend>
	{
		public Legend Add(string name)
		{
			var legend = new Legend(name);
			Add(legend);
			return legend;
		}
	}

	public partial class Title
	{
		public Title() { }
		public Title(string text) { Text = text; }
		public string Text { get; set; } = "";
		public bool Visible = true;
		public override string ToString() { return Text; }
	}

	public partial class TitleCollection : List<Title> { }

	public partial class Annotation : INamed
	{
		public string Name { get; set; } = "";
		public string Text = "";
		public double X, Y, Width = 20, Height = 10;
		public virtual string AnnotationType { get { return GetType().Name; } }
		internal AnnotationCollection owner;
		/// <summary>Moves the annotation to the end of its collection, drawn last (in front).</summary>
		public void BringToFront()
		{
			if (owner != null && owner.Remove(this))
				owner.Add(this);
		}
		/// <summary>Moves the annotation to the start of its collection, drawn first (behind).</summary>
		public void SendToBack()
		{
			if (owner != null && owner.Remove(this))
				owner.Insert(0, this);
		}
	}

	public partial class AnnotationCollection : NamedCollection<Annotation>
	{
		internal bool InternalUsage;
		public new void Add(Annotation annotation) { annotation.owner = this; base.Add(annotation); }
		public new void Insert(int index, Annotation annotation) { annotation.owner = this; base.Insert(index, annotation); }
	}

	public partial class LegendItem
	{
		public string Name = "";
		public Legend Legend;
		public string SeriesName = "";
	}
}
