// Stand-in for the chart engine's column machinery as the library's StackedColumnChartType and its
// point-and-figure type (ShadowColumnChartType) reach it: the range column chart the latter derives from,
// the area's series and point intervals, the point width, clipping, the column fill, point labels, the
// Customize event and the data preparation pass. The plain PNG is neither animated nor 3D-lit: the
// animation calls start nothing, smart labels keep the label where it is asked for, and a 3D cylinder is
// drawn as its flat front rectangle.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Dundas.Charting.WebControl.ChartTypes
{
	internal partial interface IChartType
	{
		/// <summary>The type stacks the values of its series.</summary>
		bool Stacked { get; }
	}

	/// <summary>The range column chart: each point a column from its first to its second Y value, drawn by DrawColumn2D.</summary>
	internal class RangeColumnChart : ChartTypeBase
	{
		public override string Name { get { return "RangeColumn"; } }
		public override int YValuesPerPoint { get { return 2; } }

		public override void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			Axis vAxis = area.GetAxis(AxisName.Y, seriesToDraw.YAxisType, seriesToDraw.YSubAxisName);
			Axis hAxis = area.GetAxis(AxisName.X, seriesToDraw.XAxisType, seriesToDraw.XSubAxisName);
			double width = seriesToDraw.GetPointWidth(graph, hAxis, 1, 0.8);
			for (int i = 0; i < seriesToDraw.Points.Count; i++)
			{
				DataPoint point = seriesToDraw.Points[i];
				if (point.Empty)
					continue;
				float x = (float)hAxis.GetPosition(i + 1);
				float y1 = (float)vAxis.GetPosition(point.YValues[0]), y2 = (float)vAxis.GetPosition(point.YValues[1]);
				DrawColumn2D(graph, vAxis, RectangleF.FromLTRB(x - (float)width / 2, Math.Min(y1, y2), x + (float)width / 2, Math.Max(y1, y2)), point, seriesToDraw);
			}
		}

		/// <summary>Fills the column's relative rectangle with the point's colour.</summary>
		protected virtual void DrawColumn2D(ChartGraphics graph, Axis vAxis, RectangleF rectSize, DataPoint point, Series ser)
		{
			using (var brush = new SolidBrush(point.Color))
				graph.FillRectangle(brush, graph.GetAbsoluteRectangle(rectSize));
		}
	}
}

namespace Dundas.Charting.WebControl
{
	public delegate void CustomizeEventHandler(Chart sender);

	public enum BarDrawingStyle { Default, Cylinder, Emboss, LightToDark, Wedge }

	[Flags]
	public enum LabelAlignment { Top = 1, Bottom = 2, Right = 4, Left = 8, TopLeft = 16, TopRight = 32, BottomLeft = 64, BottomRight = 128, Center = 256 }

	internal enum AnimationStatus { NotAnimated, Animated }

	internal enum Animation2DStyle { RiseRegionFromRegion }

	/// <summary>A point of the area's 3D space; the flat drawing leaves it where it is.</summary>
	internal class Point3D
	{
		internal float X, Y, Z;
		internal Point3D(float x, float y, float z) { X = x; Y = y; Z = z; }
		internal PointF PointF { get { return new PointF(X, Y); } }
	}

	internal partial class Matrix3D
	{
		internal void TransformPoints(Point3D[] points) { }
	}

	internal partial class DataPoint3D
	{
		internal float zPos, depth;
		internal bool indexedXValue;
		internal DataPoint pointInfo { get { return dataPoint; } }
		internal int index { get { return seriesPointIndex; } }
		internal double x { get { return xPosition; } }
	}

	internal static class LabelFormatter
	{
		/// <summary>The value in the format given (general when none).</summary>
		internal static string FormatPointValue(ChartGraphics graph, DataPoint point, double value, string format, ChartValueTypes valueType, ChartElementType elementType)
		{
			return value.ToString(format, CultureInfo.CurrentCulture);
		}
	}

	internal static class CallbackManagerCore
	{
		internal static ChartCallbackManager Core(this ChartCallbackManager manager) { return manager; }
		/// <summary>The chart's client callbacks are on when it has a toolbar, a context menu or registered toolbars.</summary>
		internal static bool IsEnabled(this ChartCallbackManager manager) { return manager.HasClientFeatures; }
	}

	public partial class SmartLabelsStyle
	{
		internal bool MarkerOverlapping;
		internal LabelAlignment MovingDirection = LabelAlignment.Top | LabelAlignment.Bottom | LabelAlignment.Right | LabelAlignment.Left
			| LabelAlignment.TopLeft | LabelAlignment.TopRight | LabelAlignment.BottomLeft | LabelAlignment.BottomRight;
	}

	/// <summary>The smart label placement: the plain PNG keeps a label where its chart type puts it.</summary>
	internal class SmartLabels
	{
		internal PointF AdjustPointLabel(CommonElements common, ChartGraphics graph, ChartArea area, SmartLabelsStyle smartLabelsStyle, PointF labelPosition,
			SizeF labelSize, ref StringFormat format, PointF markerPosition, SizeF markerSize, LabelAlignment labelAlignment)
		{
			return labelPosition;
		}
	}

	internal partial class AnimationManager
	{
		internal bool IsAnimated(DataPoint point, DataPointAnimationElement element) { return false; }
		internal AnimationStatus GetStatus() { return AnimationStatus.NotAnimated; }
		internal void Initialize(Animation2DStyle style) { }
		internal void SetStart(RectangleF rect) { }
		internal void SetStart(PointF point) { }
		internal void SetStart(PointF[] points) { }
		internal void SetEnd(PointF[] points) { }
	}

	public partial class DataPoint
	{
		internal PointF m_position;
		bool? showLabelAsValue;
		public string Label = "";
		internal Series ownerSeries { get { return series; } set { series = value; } }
		public DataPoint(Series series) { this.series = series; YValues = new double[Math.Max(1, series.YValuesPerPoint)]; }
		internal bool ShowLabelAsValue { get { return showLabelAsValue ?? (series != null && series.ShowLabelAsValue); } set { showLabelAsValue = value; } }
		internal string LabelFormat { get { return series != null ? series.LabelFormat : ""; } }
		internal Font Font { get { return series != null ? series.Font : new Font(FontFamily.GenericSansSerif, 8f); } }
		internal Color FontColor { get { return series != null ? series.FontColor : Color.Black; } }
		internal int FontAngle { get { return series != null ? series.FontAngle : 0; } }
		internal Color LabelBackColor = Color.Empty, LabelBorderColor = Color.Empty;
		internal int LabelBorderWidth = 1;
		internal ChartDashStyle LabelBorderStyle = ChartDashStyle.Solid;

		/// <summary>The text with the point's keywords (#VAL, #VALX, #INDEX, #PERCENT) replaced.</summary>
		internal string ReplaceKeywords(string text) { return series == null ? text : Chart.Keywords(text, series, series.Points.IndexOf(this)); }

		/// <summary>A copy of the point with its own values and attributes.</summary>
		public DataPoint Clone()
		{
			var point = (DataPoint)MemberwiseClone();
			point.YValues = (double[])YValues.Clone();
			point.properties = (Hashtable)properties.Clone();
			return point;
		}
	}

	public partial class Series
	{
		internal ChartGraphics m_chartGraph;
		internal DataPoint EmptyPointStyle = new DataPoint();
		public Series(string name, int yValues) : this(name) { YValuesPerPoint = yValues; }
		internal bool IsXValueDateTime() { return XValueType == ChartValueTypes.Date || XValueType == ChartValueTypes.DateTime || XValueType == ChartValueTypes.Time; }

		/// <summary>The relative width of the series' points: the PointWidth attribute (else the default) of the interval on the axis.</summary>
		internal double GetPointWidth(ChartGraphics graph, Axis axis, double interval, double defaultWidth)
		{
			double width = IsAttributeSet("PointWidth") ? double.Parse(this["PointWidth"], CultureInfo.InvariantCulture) : defaultWidth;
			return Math.Abs(axis.GetPosition(interval) - axis.GetPosition(0)) * width;
		}
	}

	internal partial class ChartTypeBase
	{
		public virtual bool Stacked { get { return false; } }
	}

	public partial class Axis
	{
		/// <summary>
		/// The engine's temporary values while painting: an Auto (NaN) minimum, maximum and crossing hold the
		/// scale's; the values given back are put back by GetTempValues.
		/// </summary>
		internal double[] SetTempValues()
		{
			double[] saved = { Minimum, Maximum, Crossing };
			Crossing = ViewCrossing;
			Minimum = viewMinimum;
			Maximum = viewMaximum;
			return saved;
		}

		internal void GetTempValues(double[] saved)
		{
			Minimum = saved[0];
			Maximum = saved[1];
			Crossing = saved[2];
		}

		internal double internalInterval;
		internal DateTimeIntervalType internalIntervalType = DateTimeIntervalType.Auto;
		internal bool Logarithmic;
		internal double logarithmBase = 10;
		internal double ViewMinimum { get { return viewMinimum; } }
		internal double ViewMaximum { get { return viewMaximum; } }
		internal double m_scaleMinimum { get { return viewMinimum; } }
		internal Axis m_internalAxis { get { return this; } }
		/// <summary>The interval set for the axis (0: Auto) and its type; internalInterval is the one the axis uses.</summary>
		internal double Interval;
		internal DateTimeIntervalType IntervalType = DateTimeIntervalType.Auto;
		internal double GetLinearPosition(double value) { return GetPosition(value); }

		/// <summary>The interval in axis units: days for a date interval type, else the interval itself.</summary>
		internal double CalcInterval(double start, double interval, DateTimeIntervalType type)
		{
			switch (type)
			{
				case DateTimeIntervalType.Years: return interval * 365;
				case DateTimeIntervalType.Months: return interval * 30;
				case DateTimeIntervalType.Weeks: return interval * 7;
				case DateTimeIntervalType.Hours: return interval / 24;
				case DateTimeIntervalType.Minutes: return interval / 1440;
				case DateTimeIntervalType.Seconds: return interval / 86400;
				case DateTimeIntervalType.Milliseconds: return interval / 86400000;
				default: return interval;
			}
		}

		/// <summary>A round interval giving about five steps from min to max (in days for dates).</summary>
		internal double CalcInterval(double min, double max, bool date, out DateTimeIntervalType type, ChartValueTypes valuesType)
		{
			type = date ? DateTimeIntervalType.Days : DateTimeIntervalType.Number;
			double step = (max - min) / 5;
			if (step <= 0)
				return 1;
			double power = Math.Pow(10, Math.Floor(Math.Log10(step)));
			return Math.Ceiling(step / power) * power;
		}
	}

	public partial class ChartAreaAxes
	{
		/// <summary>The names of the area's visible series of that chart type.</summary>
		internal ArrayList GetSeriesPlotablePointsForAxes(string chartType)
		{
			var names = new ArrayList();
			foreach (Series series in chart.Series)
				if (series.ChartArea == areaName && series.IsVisible() && string.Equals(series.ChartType, chartType, StringComparison.OrdinalIgnoreCase))
					names.Add(series.Name);
			return names;
		}

		/// <summary>The smallest distance between the X values of the area's series, 1 when there is none.</summary>
		internal double GetPointsInterval(bool logarithmic, double logarithmBase)
		{
			bool sameInterval;
			return GetPointsInterval(new ArrayList(GetSeriesNames()), logarithmic, logarithmBase, false, out sameInterval);
		}

		internal double GetPointsInterval(ArrayList seriesList, bool logarithmic, double logarithmBase, bool checkSameInterval, out bool sameInterval)
		{
			double interval = double.MaxValue;
			sameInterval = true;
			foreach (string name in seriesList)
			{
				DataPointCollection points = chart.Series[name].Points;
				for (int i = 1; i < points.Count; i++)
				{
					double step = Math.Abs(points[i].XValue - points[i - 1].XValue);
					if (step > 0 && interval != double.MaxValue && step != interval)
						sameInterval = false;
					if (step > 0)
						interval = Math.Min(interval, step);
				}
			}
			return interval == double.MaxValue ? 1 : interval;
		}
	}

	public partial class ChartArea
	{
		internal Matrix3D matrix3D = new Matrix3D();
		internal SmartLabels smartLabels = new SmartLabels();
		internal ArrayList stackedSeries;

		/// <summary>The stand-in's axes put one category a point: the series are always drawn by index.</summary>
		internal bool IndexedSeries(params string[] series) { return true; }

		/// <summary>The stand-in recalculates the axes as it paints.</summary>
		internal void Recalculate() { }

		/// <summary>The names of the area's visible series of the named series' chart type.</summary>
		internal ArrayList GetClusterSeriesNames(string seriesName)
		{
			return GetSeriesPlotablePointsForAxes(chart.Series[seriesName].ChartType);
		}

		/// <summary>The points of the series, series by series, each at its category with the point width (the flat drawing's order).</summary>
		internal ArrayList NormalizeRectangularSeries(ArrayList seriesNames, ChartTypes.IChartType chartType, bool direct, COPCoordinates coordinates, object comparer, int pointIndex, bool sideBySide)
		{
			var points = new ArrayList();
			foreach (string name in seriesNames)
			{
				Series series = chart.Series[name];
				Axis xAxis = GetAxis(AxisName.X, series.XAxisType, series.XSubAxisName);
				for (int i = 0; i < series.Points.Count; i++)
					points.Add(new DataPoint3D { dataPoint = series.Points[i], seriesPointIndex = i + 1, xPosition = xAxis.GetPosition(i + 1),
						width = series.GetPointWidth(null, xAxis, 1, 0.8), indexedXValue = true });
			}
			return points;
		}
	}

	internal partial class DataManager
	{
		internal void InvokePrePaint(object sender, ChartPaintEventArgs e) { OnBackPaint(sender, e); }
		internal void InvokePostPaint(object sender, ChartPaintEventArgs e) { OnPaint(sender, e); }

		/// <summary>The largest number of points of the named series.</summary>
		internal int GetNumberOfPoints(params string[] series)
		{
			int count = 0;
			foreach (string name in series)
				count = Math.Max(count, Series[name].Points.Count);
			return count;
		}
	}

	internal static class ElementPositionExtensions
	{
		internal static float Right(this ElementPosition position) { return position.X + position.Width; }
		internal static float Bottom(this ElementPosition position) { return position.Y + position.Height; }
	}

	internal partial class HotRegionsList
	{
		internal void AddHotRegion(ChartGraphics graph, RectangleF rectSize, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Add(new System.Collections.Generic.KeyValuePair<object, DataPoint>(graph.GetAbsoluteRectangle(rectSize), point));
		}
	}

	public partial class DataPoint
	{
		/// <summary>Sets a custom attribute of this point (in CustomAttributes).</summary>
		internal void SetCustomAttribute(string name, string value)
		{
			var pairs = new System.Collections.Generic.List<string>();
			foreach (string pair in CustomAttributes.Split(','))
				if (pair.Trim().Length > 0 && !pair.Split('=')[0].Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
					pairs.Add(pair.Trim());
			pairs.Add(name + "=" + value);
			CustomAttributes = string.Join(", ", pairs);
		}
	}

	public partial class Chart
	{
		/// <summary>Raised before the chart is painted, when its data is prepared and its axes are scaled.</summary>
		public event CustomizeEventHandler Customize;

		readonly System.Collections.Generic.List<Series> paletteColoured = new System.Collections.Generic.List<Series>();

		/// <summary>
		/// The data preparation pass: a series without a colour of its own takes its palette colour while the chart
		/// is painted, and a point-and-figure series is turned into its box columns.
		/// </summary>
		internal void PrepareData()
		{
			paletteColoured.Clear();
			for (int i = 0; i < Series.Count; i++)
				if (Series[i].Color.IsEmpty)
				{
					Series[i].Color = GetSeriesColor(i);
					paletteColoured.Add(Series[i]);
				}
			foreach (Series series in Series.ToArray())
				ChartCommands.ShadowColumnChartType.CreateShadowSeries(series, ServiceContainer);
			BindElements();
		}

		/// <summary>Puts back the data and colours the preparation pass replaced.</summary>
		internal void UnPrepareData()
		{
			foreach (Series series in Series.ToArray())
				ChartCommands.ShadowColumnChartType.RemoveShadowSeries(series, ServiceContainer);
			foreach (Series series in paletteColoured)
				series.Color = Color.Empty;
		}

		/// <summary>Raises Customize with the chart's graphics set and the area's axes scaled to the plot.</summary>
		internal void OnCustomize(Graphics g, ChartArea area, Rectangle plot)
		{
			chartPicture.chartGraph = new ChartGraphics(Common) { Graphics = g };
			ScaleAxes(chartPicture.chartGraph, area, plot, false);
			double[] savedX = area.AxisX.SetTempValues(), savedY = area.AxisY.SetTempValues();
			if (Customize != null)
				Customize(this);
			area.AxisX.GetTempValues(savedX);
			area.AxisY.GetTempValues(savedY);
		}
	}

	internal partial class ChartGraphics
	{
		/// <summary>The point's DrawingStyle attribute.</summary>
		internal static BarDrawingStyle GetBarDrawingStyle(DataPoint point)
		{
			string style = point.IsAttributeSet("DrawingStyle") ? point["DrawingStyle"] : point.series != null ? point.series["DrawingStyle"] : null;
			return style != null ? (BarDrawingStyle)Enum.Parse(typeof(BarDrawingStyle), style, true) : BarDrawingStyle.Default;
		}

		/// <summary>The colour that lies at relativePosition (0 to 1) from beginColor to endColor, with beginColor's alpha.</summary>
		internal static Color GetGradientColor(Color beginColor, Color endColor, double relativePosition)
		{
			if (relativePosition < 0 || relativePosition > 1 || double.IsNaN(relativePosition))
				return beginColor;
			Func<int, int, int> blend = (a, b) => (int)(a + (b - a) * relativePosition);
			return Color.FromArgb(beginColor.A, blend(beginColor.R, endColor.R), blend(beginColor.G, endColor.G), blend(beginColor.B, endColor.B));
		}

		internal SizeF GetAbsoluteSize(SizeF size) { return GetAbsoluteRectangle(new RectangleF(PointF.Empty, size)).Size; }
		internal void SetClip(RectangleF rect) { Graphics.SetClip(rect); }
		internal void SetClipRel(RectangleF rect) { Graphics.SetClip(GetAbsoluteRectangle(rect)); }
		internal void ResetClip() { Graphics.ResetClip(); }
		internal SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format) { return Graphics.MeasureString(text, font, layoutArea, format); }

		/// <summary>A line between two pixel points.</summary>
		internal void DrawLineAbs(Color color, int width, ChartDashStyle style, PointF firstPoint, PointF secondPoint)
		{
			using (var pen = new Pen(color, width) { DashStyle = GetPenStyle(style) })
				Graphics.DrawLine(pen, firstPoint, secondPoint);
		}

		/// <summary>A circle (ellipse) in the pixel rectangle, outlined by the pen and filled by the brush when given.</summary>
		internal void DrawCircleAbs(Pen pen, Brush brush, RectangleF position, int polygonSectorsNumber, bool circle3D)
		{
			if (brush != null)
				Graphics.FillEllipse(brush, position);
			if (pen != null)
				Graphics.DrawEllipse(pen, position);
		}

		/// <summary>A column in the relative rectangle: its shadow first when shadowOffset is set, then its fill and border.</summary>
		internal void FillRectangle(RectangleF rectF, Color backColor, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode,
			Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor, Color borderColor,
			int borderWidth, ChartDashStyle borderStyle, Color shadowColor, int shadowOffset, PenAlignment penAlignment, BarDrawingStyle barDrawingStyle, bool isVertical)
		{
			RectangleF rect = GetAbsoluteRectangle(rectF);
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			if (shadowOffset != 0)
				using (var shadow = new SolidBrush(shadowColor))
					Graphics.FillRectangle(shadow, rect.X + shadowOffset, rect.Y + shadowOffset, rect.Width, rect.Height);
			using (Brush brush = CreateBrush(rect, backColor, backGradientType, backGradientEndColor))
				Graphics.FillRectangle(brush, rect);
			if (!borderColor.IsEmpty && borderWidth > 0 && borderStyle != ChartDashStyle.NotSet)
				using (var pen = new Pen(borderColor, borderWidth) { Alignment = penAlignment, DashStyle = GetPenStyle(borderStyle) })
					Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>The 3D cylinder drawn flat: its front rectangle; its path when asked for.</summary>
		internal GraphicsPath Draw3DCylinder(RectangleF position, float positionZ, float depth, Matrix3D matrix, LightStyle lightStyle, Color backColor,
			float topDarkening, float bottomDarkening, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode,
			Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor, Color borderColor,
			int borderWidth, ChartDashStyle borderStyle, PenAlignment penAlignment, BarDrawingStyle barDrawingStyle, bool veticalOrientation, DrawingOperationType operationType)
		{
			if ((operationType & DrawingOperationType.DrawElement) != 0)
				FillRectangle(position, backColor, backHatchStyle, backImage, backImageMode, backImageTranspColor, backImageAlign, backGradientType,
					backGradientEndColor, borderColor, borderWidth, borderStyle, Color.Empty, 0, penAlignment, barDrawingStyle, veticalOrientation);
			if ((operationType & DrawingOperationType.CalcElementPath) == 0)
				return null;
			var path = new GraphicsPath();
			path.AddRectangle(GetAbsoluteRectangle(position));
			return path;
		}

		/// <summary>A point label at the relative point: its background and border in the relative rectangle, then the text turned by the angle.</summary>
		internal void DrawPointLabelStringRel(CommonElements common, string text, Font font, Brush brush, PointF position, StringFormat format, int angle,
			RectangleF backPosition, Color backColor, Color borderColor, int borderWidth, ChartDashStyle borderStyle, Series series, DataPoint point, int pointIndex)
		{
			RectangleF back = GetAbsoluteRectangle(backPosition);
			if (!backColor.IsEmpty)
				using (var fill = new SolidBrush(backColor))
					Graphics.FillRectangle(fill, back);
			if (!borderColor.IsEmpty && borderWidth > 0)
				using (var pen = new Pen(borderColor, borderWidth) { DashStyle = GetPenStyle(borderStyle) })
					Graphics.DrawRectangle(pen, back.X, back.Y, back.Width, back.Height);
			PointF at = GetAbsolutePoint(position);
			GraphicsState state = Graphics.Save();
			Graphics.TranslateTransform(at.X, at.Y);
			Graphics.RotateTransform(angle);
			Graphics.DrawString(text, font, brush, 0, 0, format);
			Graphics.Restore(state);
		}
	}
}
