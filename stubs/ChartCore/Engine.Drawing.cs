// Stand-in for the chart engine's drawing context as the chart types use it: the data points' drawing
// attributes and markers, the series' axes, the circular area of radar-like types, the chart's paint
// events, and the hot regions, animation and marker drawing of ChartGraphics. The plain PNG has neither
// animation nor an image map from these regions, so the types run in paint mode.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Dundas.Charting.WebControl.ChartTypes;

namespace Dundas.Charting.WebControl
{
	public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross }

	public enum DataPointAnimationElement { Point, Marker, Label, All }

	/// <summary>A data point's drawing attributes, taken from its series where the point sets none.</summary>
	public partial class DataPointAttributes
	{
		internal virtual Series AttributesSeries { get { return null; } }
		public virtual Color Color { get; set; }
		public virtual Color BorderColor { get { return AttributesSeries != null ? AttributesSeries.BorderColor : Color.Empty; } }
		public virtual int BorderWidth { get { return AttributesSeries != null ? AttributesSeries.BorderWidth : 1; } }
		public virtual ChartDashStyle BorderStyle { get { return AttributesSeries != null ? AttributesSeries.BorderStyle : ChartDashStyle.Solid; } }
		public ChartHatchStyle BackHatchStyle { get { return AttributesSeries != null ? AttributesSeries.BackHatchStyle : ChartHatchStyle.None; } }
		public GradientType BackGradientType { get { return AttributesSeries != null ? AttributesSeries.BackGradientType : GradientType.None; } }
		public Color BackGradientEndColor { get { return AttributesSeries != null ? AttributesSeries.BackGradientEndColor : Color.Empty; } }
		public string BackImage = "";
		public ChartImageWrapMode BackImageMode = ChartImageWrapMode.Tile;
		public Color BackImageTranspColor = Color.Empty;
		public ChartImageAlign BackImageAlign = ChartImageAlign.TopLeft;
	}

	public partial class DataPoint : DataPointAttributes
	{
		internal override Series AttributesSeries { get { return series; } }
		internal PointF positionRel;
		public bool Empty { get { return emptyPoint; } set { emptyPoint = value; } }
		public Color MarkerImageTranspColor = Color.Empty;
		public string MarkerImage = "";
		public bool IsAttributeSet(string name) { return GetCustomAttribute(name) != null; }
		public string this[string name] { get { return GetCustomAttribute(name) ?? ""; } set { SetCustomAttribute(name, value); } }
	}

	public partial class Series
	{
		public AxisType XAxisType = AxisType.Primary, YAxisType = AxisType.Primary;
		[TypeConverter(typeof(ChartCommands.AxisSubAxisNameConverter))]
		public string XSubAxisName { get; set; } = "";
		[TypeConverter(typeof(ChartCommands.AxisSubAxisNameConverter))]
		public string YSubAxisName { get; set; } = "";
		public int MarkerStep = 1;
		internal bool IsVisible() { return Enabled; }
		internal string GetAttribute(string name) { return this[name]; }
	}

	public partial class ChartArea
	{
		public ElementPosition Position = new ElementPosition();
		internal ElementPosition PlotAreaPosition = new ElementPosition();
		/// <summary>The centre of a circular area (relative) and its number of sectors.</summary>
		internal PointF circularCenter;
		internal int CircularSectorsNumber = 1;

		/// <summary>The axis of that name and type, or its sub-axis of that name.</summary>
		internal Axis GetAxis(AxisName name, AxisType type, string subAxisName)
		{
			Axis axis = name == AxisName.X ? (type == AxisType.Primary ? AxisX : AxisX2) : (type == AxisType.Primary ? AxisY : AxisY2);
			return string.IsNullOrEmpty(subAxisName) ? axis : axis.SubAxes[subAxisName];
		}

		/// <summary>The pixel position of the Y axis minimum in the sector of the point: the circle's centre.</summary>
		internal PointF GetBottomPoint(ChartGraphics graph, int pointIndex)
		{
			return graph.GetAbsolutePoint(new PointF(circularCenter.X, (float)AxisY.GetPosition(AxisY.viewMinimum)));
		}
	}

	public partial class Axis
	{
		internal double GetViewMinimum() { return viewMinimum; }
		internal double GetViewMaximum() { return viewMaximum; }
		internal double GetLogValue(double value) { return value; }
	}

	public class ChartPaintEventArgs : EventArgs
	{
		internal ChartPaintEventArgs(ChartGraphics graph, CommonElements common, ElementPosition position)
		{
			ChartGraphics = graph;
			Position = position;
		}
		internal ChartGraphics ChartGraphics { get; private set; }
		public ElementPosition Position { get; private set; }
	}

	public partial class Chart
	{
		/// <summary>Raised as a series starts and ends drawing.</summary>
		public event EventHandler<ChartPaintEventArgs> PrePaint, PostPaint;

		internal void OnPrePaint(object sender, ChartPaintEventArgs e) { if (PrePaint != null) PrePaint(sender, e); }
		internal void OnPostPaint(object sender, ChartPaintEventArgs e) { if (PostPaint != null) PostPaint(sender, e); }
	}

	/// <summary>The series as the chart types reach them, and the chart's paint events.</summary>
	internal partial class DataManager
	{
		readonly Chart chart;
		internal DataManager(Chart chart) { this.chart = chart; }
		internal SeriesCollection Series { get { return chart.Series; } }
		internal void OnBackPaint(object sender, ChartPaintEventArgs e) { chart.OnPrePaint(sender, e); }
		internal void OnPaint(object sender, ChartPaintEventArgs e) { chart.OnPostPaint(sender, e); }
	}

	/// <summary>Regions of the picture and the element each belongs to.</summary>
	internal partial class HotRegionsList
	{
		internal readonly List<KeyValuePair<object, DataPoint>> Regions = new List<KeyValuePair<object, DataPoint>>();
		internal int FindInsertIndex() { return Regions.Count; }
		internal void AddHotRegion(int insertIndex, GraphicsPath path, bool relative, ChartGraphics graph, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Insert(insertIndex, new KeyValuePair<object, DataPoint>(path.Clone(), point));
		}
		internal void AddHotRegion(int insertIndex, ChartGraphics graph, float x, float y, float radius, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Insert(insertIndex, new KeyValuePair<object, DataPoint>(new RectangleF(x - radius, y - radius, 2 * radius, 2 * radius), point));
		}
		internal void AddHotRegion(int insertIndex, ChartGraphics graph, RectangleF rect, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Insert(insertIndex, new KeyValuePair<object, DataPoint>(rect, point));
		}
	}

	internal partial class CommonElements
	{
		internal DataManager DataManager { get { return new DataManager(Chart); } }
		internal DataManager EventsManager { get { return DataManager; } }
		internal readonly bool ProcessModePaint = true, ProcessModeRegions = false;
		internal readonly HotRegionsList HotRegionsList = new HotRegionsList();
	}

	internal partial class ChartGraphics
	{
		internal bool shadowDrawingMode;
		internal void StartHotRegion(DataPoint point) { }
		internal void EndHotRegion() { }
		internal void StartAnimation() { }
		internal void StopAnimation() { }

		internal Brush CreateBrush(RectangleF rect, Color backColor, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode,
			Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor)
		{
			return CreateBrush(rect, backColor, backGradientType, backGradientEndColor);
		}

		/// <summary>A marker of the style centred on the pixel point, with its shadow when shadowOffset is set.</summary>
		internal void DrawMarkerAbs(PointF point, MarkerStyle markerStyle, int markerSize, Color markerColor, Color markerBorderColor, int markerBorderWidth,
			string markerImage, Color markerImageTranspColor, int shadowOffset, Color shadowColor, RectangleF imageScaleRect, bool forceAntiAlias)
		{
			if (markerStyle == MarkerStyle.None)
				return;
			var rect = new RectangleF(point.X - markerSize / 2f, point.Y - markerSize / 2f, markerSize, markerSize);
			using (var path = new GraphicsPath())
			{
				if (markerStyle == MarkerStyle.Circle)
					path.AddEllipse(rect);
				else if (markerStyle == MarkerStyle.Square)
					path.AddRectangle(rect);
				else
					path.AddPolygon(new[] { new PointF(point.X, rect.Top), new PointF(rect.Right, point.Y), new PointF(point.X, rect.Bottom), new PointF(rect.Left, point.Y) });
				if (shadowOffset != 0)
					using (var shadow = new SolidBrush(shadowColor))
					{
						Graphics.TranslateTransform(shadowOffset, shadowOffset);
						Graphics.FillPath(shadow, path);
						Graphics.ResetTransform();
					}
				using (var brush = new SolidBrush(markerColor))
					Graphics.FillPath(brush, path);
				if (!markerBorderColor.IsEmpty && markerBorderWidth > 0)
					using (var pen = new Pen(markerBorderColor, markerBorderWidth))
						Graphics.DrawPath(pen, path);
			}
		}
	}
}

namespace Dundas.Charting.WebControl
{
	public enum LegendImageStyle { Rectangle, Line, Marker }
}
