// Stand-in for the chart engine's radar chart (RadarChart), the base of the library's rose charts: it
// lays the area out as a circle (centre, sectors, the Y axis as the radius) and hands the drawing to the
// type's ProcessChartType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WebControl.ChartTypes
{
	public enum RadarDrawingStyle { Area, Line, Marker }

	internal abstract class RadarChart : ChartTypeBase
	{
		protected CommonElements common;
		protected ChartArea area;

		public virtual bool Stacked { get { return false; } }

		protected abstract void ProcessChartType(bool selection, ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw);
		protected abstract PointF[] GetPointsPosition(ChartGraphics graph, ChartArea area, Series series);
		protected abstract RadarDrawingStyle GetDrawingStyle(Series ser, DataPoint point);
		public abstract void AddSmartLabelMarkerPositions(CommonElements common, ChartArea area, Series series, ArrayList list);

		protected virtual bool RequireClosedFigure() { return true; }

		protected double GetYValue(CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex)
		{
			return point.YValues[yValueIndex];
		}

		protected SizeF GetMarkerSize(ChartGraphics graph, CommonElements common, ChartArea area, DataPoint point, int markerSize, string markerImage)
		{
			return new SizeF(markerSize, markerSize);
		}

		/// <summary>The point's value beside its position, when its series shows values as labels.</summary>
		protected void DrawLabels(ChartArea area, ChartGraphics graph, CommonElements common, PointF markerPosition, int markerSize, DataPoint point, Series ser, int pointIndex)
		{
			if (ser.ShowLabelAsValue)
				using (var font = new Font(FontFamily.GenericSansSerif, 8f))
					graph.Graphics.DrawString(point.YValues[0].ToString(System.Globalization.CultureInfo.CurrentCulture), font, Brushes.Black,
						markerPosition.X + markerSize, markerPosition.Y - font.Height);
		}

		/// <summary>
		/// Lays the area out as a circle in the middle of the plot, a sector a point, the Y axis running from
		/// the centre (its minimum) up to the circle (its maximum, the largest total when stacked), then
		/// hands the drawing to ProcessChartType.
		/// </summary>
		public override void Paint(ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			// ProcessChartType draws all the area's series of this type: once, for the first of them.
			foreach (Series series in common.DataManager.Series)
				if (series.ChartArea == area.Name && series.IsVisible() && string.Equals(series.ChartType, Name, StringComparison.OrdinalIgnoreCase))
				{
					if (series != seriesToDraw)
						return;
					break;
				}
			this.common = common;
			this.area = area;
			RectangleF plot = area.AxisX.plotPosition;
			RectangleF abs = graph.GetAbsoluteRectangle(plot);
			float radius = Math.Min(abs.Width, abs.Height) * 0.45f;
			var center = new PointF(abs.X + abs.Width / 2, abs.Y + abs.Height / 2);
			area.circularCenter = graph.GetRelativePoint(center);
			area.PlotAreaPosition.SetPosition(plot.X, plot.Y, plot.Width, plot.Height);
			area.Position.SetPosition(plot.X, plot.Y, plot.Width, plot.Height);
			int sectors = 1;
			var totals = new List<double>();
			foreach (Series series in common.DataManager.Series)
				if (series.ChartArea == area.Name && series.IsVisible())
				{
					sectors = Math.Max(sectors, series.Points.Count);
					for (int i = 0; i < series.Points.Count; i++)
					{
						if (totals.Count <= i)
							totals.Add(0);
						double v = series.Points[i].YValues[0];
						totals[i] = Stacked ? totals[i] + v : Math.Max(totals[i], v);
					}
				}
			area.CircularSectorsNumber = sectors;
			double max = 0;
			foreach (double total in totals)
				max = Math.Max(max, total);
			RectangleF radiusRect = graph.GetRelativeRectangle(new RectangleF(center.X - radius, center.Y - radius, 2 * radius, radius));
			area.AxisY.SetScale(0, max, radiusRect, true);
			ProcessChartType(false, graph, common, area, seriesToDraw);
		}
	}
}
