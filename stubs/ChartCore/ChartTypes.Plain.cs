// Stand-in for the chart engine's chart types that the chart library's own types derive from (bar, area,
// range, line and stock charts) and for the chart type registry's holding of the library's types by the
// names they give. The chart's plain drawing hands a series of such a type to the type's Paint, which
// draws its points through ChartGraphics on the area's axes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using Dundas.Charting.WebControl.ChartTypes;

namespace Dundas.Charting.WebControl.ChartTypes
{
	internal partial interface IChartType
	{
		string Name { get; }
		void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw);
	}

	internal partial class ChartTypeRegistry
	{
		readonly Dictionary<string, IChartType> registered = new Dictionary<string, IChartType>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Registers the chart library's own chart types by the names they give.</summary>
		internal ChartTypeRegistry()
		{
			foreach (IChartType type in new IChartType[] {
				new GanttChart(), new SplineAreaChart(), new SplineRangeChart(), new RoseChart(), new StackedRoseChart(), new ChartCommands.LineChartType(),
				new ChartCommands.CandleStickChartType(), new ChartCommands.StackedColumnChartType(), new ChartCommands.ShadowColumnChartType() })
				registered[type.Name] = type;
		}

		/// <summary>The registered type of that name, or null.</summary>
		internal IChartType FindRegistered(string name)
		{
			IChartType type;
			return name != null && registered.TryGetValue(name, out type) ? type : null;
		}

		/// <summary>The chart types' images: a small icon with the type name's first letters.</summary>
		internal ResourceManager ResourceManager { get; } = new TypeIcons();

		class TypeIcons : ResourceManager
		{
			public override object GetObject(string name)
			{
				var bitmap = new Bitmap(16, 16);
				lock (Chart.DrawingLock)
				using (Graphics g = Graphics.FromImage(bitmap))
				using (var font = new Font(FontFamily.GenericSansSerif, 7f, GraphicsUnit.Pixel))
				{
					g.Clear(Color.White);
					g.DrawString(name.Substring(0, Math.Min(2, name.Length)), font, Brushes.Black, 0, 3);
				}
				return bitmap;
			}
		}
	}

	public enum BarValueLabelDrawingStyle { Outside, Left, Center, Right }

	public enum StockOpenCloseMarkStyle { Line, Triangle, CandleStick }

	/// <summary>Bars along the vertical category axis, from the crossing (or from the first Y value when two are used) to the Y value.</summary>
	internal class BarChart : ChartTypeBase
	{
		protected bool useTwoValues;
		protected BarValueLabelDrawingStyle defLabelDrawingStyle = BarValueLabelDrawingStyle.Outside;

		public override string Name { get { return "Bar"; } }
		public override bool SwitchValueAxes { get { return true; } }

		public override void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			for (int i = 0; i < seriesToDraw.Points.Count; i++)
			{
				DataPoint point = seriesToDraw.Points[i];
				double from = useTwoValues ? point.YValues[0] : area.AxisY.ViewCrossing;
				double to = useTwoValues ? point.YValues[1] : point.YValues[0];
				float x1 = (float)area.AxisY.GetPosition(Math.Min(from, to)), x2 = (float)area.AxisY.GetPosition(Math.Max(from, to));
				float y = (float)area.AxisX.GetPosition(i + 1), half = (float)Math.Abs(area.AxisX.GetPosition(1.4) - area.AxisX.GetPosition(1));
				RectangleF rect = graph.GetAbsoluteRectangle(RectangleF.FromLTRB(Math.Min(x1, x2), y - half, Math.Max(x1, x2), y + half));
				using (var brush = new SolidBrush(point.Color))
					graph.FillRectangle(brush, rect);
				if (seriesToDraw.ShowLabelAsValue)
				{
					var format = new StringFormat { LineAlignment = StringAlignment.Center,
						Alignment = defLabelDrawingStyle == BarValueLabelDrawingStyle.Center ? StringAlignment.Center
							: defLabelDrawingStyle == BarValueLabelDrawingStyle.Left ? StringAlignment.Near : StringAlignment.Far };
					using (var font = new Font(FontFamily.GenericSansSerif, 8f))
						graph.Graphics.DrawString(to.ToString(CultureInfo.CurrentCulture), font, Brushes.Black, rect, format);
				}
			}
		}
	}

	/// <summary>A filled area under the line of the points (a curve when the type supports tension).</summary>
	internal class AreaChart : ChartTypeBase
	{
		public override string Name { get { return "Area"; } }

		public override void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			PointF[] top = GetPoints(graph, area, seriesToDraw, 0);
			if (top.Length < 2)
				return;
			using (var path = new GraphicsPath())
			{
				path.AddCurve(top, GetTension(seriesToDraw));
				AddLowerEdge(graph, area, seriesToDraw, path, top);
				path.CloseFigure();
				using (var brush = new SolidBrush(seriesToDraw.Points[0].Color))
					graph.FillPath(brush, path);
			}
		}

		/// <summary>Closes the area down to the axis crossing.</summary>
		protected virtual void AddLowerEdge(ChartGraphics graph, ChartArea area, Series series, GraphicsPath path, PointF[] top)
		{
			float y = graph.GetAbsolutePoint(new PointF(0, (float)area.AxisY.GetPosition(area.AxisY.ViewCrossing))).Y;
			path.AddLine(top[top.Length - 1].X, top[top.Length - 1].Y, top[top.Length - 1].X, y);
			path.AddLine(top[top.Length - 1].X, y, top[0].X, y);
		}
	}

	/// <summary>The area between the first and the second Y values of the points.</summary>
	internal class RangeChart : AreaChart
	{
		public override string Name { get { return "Range"; } }
		public override int YValuesPerPoint { get { return 2; } }

		protected override void AddLowerEdge(ChartGraphics graph, ChartArea area, Series series, GraphicsPath path, PointF[] top)
		{
			PointF[] low = GetPoints(graph, area, series, 1);
			Array.Reverse(low);
			path.AddCurve(low, GetTension(series));
		}
	}
}

namespace Dundas.Charting.WebControl
{
	/// <summary>A line through the points, drawn a segment at a time by DrawLine (a curve with the line tension).</summary>
	internal partial class ChartTypeBase : IChartType
	{
		protected float lineTension;

		public virtual string Name { get { return "Line"; } }
		public virtual Image GetImage(ChartTypeRegistry registry) { return (Image)registry.ResourceManager.GetObject(Name + "ChartType"); }
		public virtual bool SwitchValueAxes { get { return false; } }
		public virtual bool ZeroCrossing { get { return false; } }
		public virtual int YValuesPerPoint { get { return 1; } }
		public virtual bool ExtraYValuesConnectedToYAxis { get { return false; } }

		protected virtual float GetDefaultTension() { return 0f; }
		protected virtual bool IsLineTensionSupported() { return false; }

		/// <summary>The series' LineTension attribute when the type supports tension and it is set, else the type's tension.</summary>
		protected float GetTension(Series series)
		{
			if (!IsLineTensionSupported())
				return 0f;
			return series.IsAttributeSet("LineTension") ? float.Parse(series["LineTension"], CultureInfo.InvariantCulture) : lineTension;
		}

		/// <summary>The pixel positions of the points' Y values of that index, one category a point.</summary>
		protected PointF[] GetPoints(ChartGraphics graph, ChartArea area, Series series, int yIndex)
		{
			var points = new PointF[series.Points.Count];
			for (int i = 0; i < points.Length; i++)
				points[i] = graph.GetAbsolutePoint(new PointF((float)area.AxisX.GetPosition(i + 1), (float)area.AxisY.GetPosition(series.Points[i].YValues[yIndex])));
			return points;
		}

		public virtual void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			if (area.Area3DStyle.Enable3D)
			{
				Paint3D(graph, area, seriesToDraw);
				return;
			}
			PointF[] points = GetPoints(graph, area, seriesToDraw, 0);
			float tension = GetTension(seriesToDraw);
			for (int i = 0; i < points.Length; i++)
				DrawLine(graph, common, seriesToDraw.Points[i], seriesToDraw, points, i, tension);
		}

		/// <summary>Draws the segment that ends at the point (none for the first).</summary>
		protected virtual void DrawLine(ChartGraphics graph, CommonElements common, DataPoint point, Series series, PointF[] points, int pointIndex, float tension)
		{
			if (pointIndex == 0)
				return;
			if (tension == 0f)
			{
				graph.DrawLine(point.Color, point.BorderWidth, point.BorderStyle, graph.GetRelativePoint(points[pointIndex - 1]),
					graph.GetRelativePoint(points[pointIndex]), series.ShadowColor, series.ShadowOffset);
				return;
			}
			using (var pen = new Pen(point.Color, point.BorderWidth) { DashStyle = graph.GetPenStyle(point.BorderStyle) })
				graph.Graphics.DrawCurve(pen, points, pointIndex - 1, 1, tension);
		}
	}

	/// <summary>Stock points: a line from high (Y1) to low (Y2), and open (Y3) and close (Y4) as ticks, triangles or a candle body.</summary>
	internal class CustomChartTypeBase : ChartTypeBase
	{
		protected StockOpenCloseMarkStyle openCloseStyle;
		/// <summary>When set, the type's own open/close style is used whatever the series' OpenCloseStyle attribute says.</summary>
		protected bool forceOpenCloseStyle;

		public CustomChartTypeBase(StockOpenCloseMarkStyle style) { openCloseStyle = style; }

		public override string Name { get { return "Stock"; } }
		public override int YValuesPerPoint { get { return 4; } }

		public override void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			StockOpenCloseMarkStyle style = openCloseStyle;
			if (!forceOpenCloseStyle && seriesToDraw.IsAttributeSet("OpenCloseStyle"))
				style = (StockOpenCloseMarkStyle)Enum.Parse(typeof(StockOpenCloseMarkStyle), seriesToDraw["OpenCloseStyle"], true);
			for (int i = 0; i < seriesToDraw.Points.Count; i++)
			{
				DataPoint point = seriesToDraw.Points[i];
				Func<int, PointF> at = y => graph.GetAbsolutePoint(new PointF((float)area.AxisX.GetPosition(i + 1), (float)area.AxisY.GetPosition(point.YValues[y])));
				PointF high = at(0), low = at(1), open = at(2), close = at(3);
				float half = graph.GetAbsolutePoint(new PointF((float)Math.Abs(area.AxisX.GetPosition(1.3) - area.AxisX.GetPosition(1)), 0)).X;
				using (var pen = new Pen(point.Color, point.BorderWidth))
				{
					graph.DrawLine(pen, high.X, high.Y, low.X, low.Y);
					if (style == StockOpenCloseMarkStyle.CandleStick)
					{
						var body = RectangleF.FromLTRB(open.X - half, Math.Min(open.Y, close.Y), open.X + half, Math.Max(open.Y, close.Y));
						using (var brush = new SolidBrush(point.YValues[3] < point.YValues[2] ? point.Color : Color.White))
							graph.FillRectangle(brush, body);
						graph.Graphics.DrawRectangle(pen, body.X, body.Y, body.Width, body.Height);
					}
					else if (style == StockOpenCloseMarkStyle.Triangle)
					{
						using (var brush = new SolidBrush(point.Color))
						{
							graph.Graphics.FillPolygon(brush, new[] { open, new PointF(open.X - half, open.Y - half / 2), new PointF(open.X - half, open.Y + half / 2) });
							graph.Graphics.FillPolygon(brush, new[] { close, new PointF(close.X + half, close.Y - half / 2), new PointF(close.X + half, close.Y + half / 2) });
						}
					}
					else
					{
						graph.DrawLine(pen, open.X - half, open.Y, open.X, open.Y);
						graph.DrawLine(pen, close.X, close.Y, close.X + half, close.Y);
					}
				}
			}
		}
	}

	public partial class DataPoint
	{
		Color color = Color.Empty;
		/// <summary>The point's own colour, else the colour its series is drawn in.</summary>
		public override Color Color { get { return !color.IsEmpty ? color : series != null ? series.drawColor : Color.Black; } set { color = value; } }
	}

	public partial class Series
	{
		/// <summary>The colour the chart draws the series in (its own or the palette's).</summary>
		internal Color drawColor = Color.Black;
	}

	public partial class Axis
	{
		internal double viewMinimum, viewMaximum = 1;
		internal bool vertical;
		internal RectangleF plotPosition;

		/// <summary>The relative picture coordinate (X for a horizontal axis, Y for a vertical one) of a value.</summary>
		internal double GetPosition(double value)
		{
			double t = (value - viewMinimum) / (viewMaximum - viewMinimum);
			if (Reverse)
				t = 1 - t;
			return vertical ? plotPosition.Bottom - t * plotPosition.Height : plotPosition.X + t * plotPosition.Width;
		}

		/// <summary>Where the other axis crosses: Crossing (zero when not set), kept inside the view.</summary>
		internal double ViewCrossing { get { return Math.Max(viewMinimum, Math.Min(viewMaximum, double.IsNaN(Crossing) ? 0 : Crossing)); } }

		/// <summary>Sets the view and the place of the axis in the picture.</summary>
		internal void SetScale(double minimum, double maximum, RectangleF plot, bool isVertical)
		{
			viewMinimum = double.IsNaN(Minimum) ? minimum : Minimum;
			viewMaximum = double.IsNaN(Maximum) ? maximum : Maximum;
			if (viewMaximum <= viewMinimum)
				viewMaximum = viewMinimum + 1;
			plotPosition = plot;
			vertical = isVertical;
		}
	}

	public partial class Chart
	{
		/// <summary>
		/// Hands a series whose chart type is one the chart type registry holds to that type's Paint, on the
		/// area's axes scaled to the area's series (one category a point); false for other series.
		/// </summary>
		internal bool PaintByType(Graphics g, ChartArea area, Rectangle plot, Series series, Color color)
		{
			IChartType type = Common.GetChartTypeRegistry().FindRegistered(series.ChartType);
			if (type == null)
				return false;
			if (type.Stacked && Series.Exists(s => s.Enabled && s.ChartArea == area.Name && s.ChartType == series.ChartType && Series.IndexOf(s) < Series.IndexOf(series)))
				return true; // a stacked type draws all its series of the area at once, with the first
			var graph = new ChartGraphics(Common) { Graphics = g };
			ScaleAxes(graph, area, plot, type.SwitchValueAxes);
			for (int i = 0; i < Series.Count; i++)
				Series[i].drawColor = Series[i] == series ? color : GetSeriesColor(i);
			double[] saved = area.AxisY.SetTempValues();
			type.Paint(graph, Common, area, series);
			area.AxisY.GetTempValues(saved);
			return true;
		}

		/// <summary>Scales the area's axes to its series: X one category a point, Y from the values (and zero) unless set.</summary>
		internal void ScaleAxes(ChartGraphics graph, ChartArea area, Rectangle plot, bool switchValueAxes)
		{
			double min = 0, max = 0;
			int points = 0;
			var stackSums = new Dictionary<int, double>();
			foreach (Series s in Series)
				if (s.ChartArea == area.Name && s.Enabled)
				{
					IChartType type = Common.GetChartTypeRegistry().FindRegistered(s.ChartType);
					points = Math.Max(points, s.Points.Count);
					for (int i = 0; i < s.Points.Count; i++)
						for (int j = 0; j < (type != null && type.Stacked ? 1 : s.Points[i].YValues.Length); j++)
						{
							double y = s.Points[i].YValues[j], v = y;
							if (type != null && type.Stacked) // stacked: the sum of the first values of that sign at the point
							{
								int key = y >= 0 ? i + 1 : -i - 1;
								stackSums[key] = v = (stackSums.ContainsKey(key) ? stackSums[key] : 0) + y;
							}
							min = Math.Min(min, v);
							max = Math.Max(max, v);
						}
				}
			RectangleF plotPosition = graph.GetRelativeRectangle(plot);
			area.PlotAreaPosition.SetPosition(plotPosition.X, plotPosition.Y, plotPosition.Width, plotPosition.Height);
			area.AxisX.SetScale(0.5, points + 0.5, plotPosition, switchValueAxes);
			area.AxisY.SetScale(min, max, plotPosition, !switchValueAxes);
		}
	}
}
