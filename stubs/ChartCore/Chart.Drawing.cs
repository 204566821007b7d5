// Stand-in for the chart engine's drawing, as plain as it goes: the chart's titles, its series in
// their order (columns, bars, lines, points or areas after the chart type; slices for pie types) in
// the colours of the chart's palette or their own, the legend when it is enabled, and a note when an
// area is set to 3D. Along a zoomed axis only the range in view is drawn. It records where each element lies for the hit test and the image map.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl
{
	public partial class Chart
	{
		readonly List<KeyValuePair<Rectangle, object>> regions = new List<KeyValuePair<Rectangle, object>>();

		/// <summary>Debian's libgdiplus does not draw text safely from several threads at once: the stand-in draws its chart images and icons one at a time.</summary>
		internal static readonly object DrawingLock = new object();

		/// <summary>
		/// The stub makes the palette colours itself by turning the hues of these six colours,
		/// unlike the library, whose named palettes each come with their own fixed list of colours.
		/// </summary>
		static readonly Color[] DefaultPalette = {
			Color.RoyalBlue, Color.Orange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple, Color.Gold };

		/// <summary>The colours of a palette: the default ones turned round the colour wheel by the palette's place.</summary>
		internal static Color[] GetPaletteColors(ChartColorPalette palette)
		{
			if (palette == ChartColorPalette.Default || palette == ChartColorPalette.None)
				return DefaultPalette;
			var colors = new Color[DefaultPalette.Length];
			float turn = (int)palette * 47f % 360f;
			for (int i = 0; i < colors.Length; i++)
				colors[i] = FromHsb((DefaultPalette[i].GetHue() + turn) % 360f, 0.45f + 0.08f * (int)palette % 0.5f, 0.5f);
			return colors;
		}

		static Color FromHsb(float hue, float saturation, float brightness)
		{
			float c = (1 - Math.Abs(2 * brightness - 1)) * saturation, x = c * (1 - Math.Abs(hue / 60f % 2 - 1)), m = brightness - c / 2;
			float r = 0, g = 0, b = 0;
			if (hue < 60) { r = c; g = x; } else if (hue < 120) { r = x; g = c; } else if (hue < 180) { g = c; b = x; }
			else if (hue < 240) { g = x; b = c; } else if (hue < 300) { r = x; b = c; } else { r = c; b = x; }
			return Color.FromArgb((int)((r + m) * 255), (int)((g + m) * 255), (int)((b + m) * 255));
		}

		/// <summary>The colour a series is drawn in.</summary>
		internal Color GetSeriesColor(int index)
		{
			Series series = Series[index];
			if (!series.Color.IsEmpty)
				return series.Color;
			Color[] colors = GetPaletteColors(Palette);
			return colors[index % colors.Length];
		}

		/// <summary>Ties the series, points and areas to this chart.</summary>
		internal void BindElements()
		{
			foreach (Series series in Series)
			{
				series.chart = this;
				foreach (DataPoint point in series.Points)
					point.series = series;
			}
			foreach (ChartArea area in ChartAreas)
				area.chart = this;
			foreach (Legend legend in Legends)
				legend.chart = this;
			Annotations.chart = this;
		}

		internal static Image DrawTypeIcon(SeriesChartType type)
		{
			var bitmap = new Bitmap(16, 16);
			lock (DrawingLock)
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				using (var font = new Font(FontFamily.GenericSansSerif, 7f, GraphicsUnit.Pixel))
					g.DrawString(type.ToString().Substring(0, 2), font, Brushes.Black, 0, 3);
			}
			return bitmap;
		}

		/// <summary>Draws the chart image.</summary>
		internal Image DrawImage()
		{
			BindElements();
			LoadZoomStates();
			PrepareData();
			regions.Clear();
			int width = PixelWidthOf(), height = PixelHeightOf();
			var bitmap = new Bitmap(width, height);
			lock (DrawingLock)
			using (Graphics g = Graphics.FromImage(bitmap))
			using (var font = new Font(FontFamily.GenericSansSerif, 9f))
			using (var bold = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.Clear(BackColor.IsEmpty ? Color.White : BackColor);
				DrawBorderSkin(g);
				int top = 4;
				var titles = new List<Title>(Titles);
				if (!string.IsNullOrEmpty(Title))
					titles.Insert(0, new Title(Title));
				foreach (Title title in titles)
				{
					if (!title.Visible)
						continue;
					int h = (int)g.MeasureString(title.Text, bold).Height + 2;
					g.DrawString(title.Text, bold, Brushes.Black, new RectangleF(0, top, width, h), new StringFormat { Alignment = StringAlignment.Center });
					if (Titles.Contains(title))
						regions.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, top, width, h), title));
					top += h;
				}
				var plot = AdjustForBorderSkin(new Rectangle(40, top + 6, width - 50, height - top - 30));
				Legend legend = Legend;
				if (legend != null && legend.Enabled && Series.Count > 0)
				{
					int legendWidth = 0;
					foreach (Series series in Series)
						if (series.ShowInLegend)
							legendWidth = Math.Max(legendWidth, (int)g.MeasureString(series.GetCaption(), font).Width + 20);
					var box = new Rectangle(width - legendWidth - 6, plot.Top, legendWidth, Series.Count * 16 + 4);
					g.DrawRectangle(Pens.Gray, box);
					regions.Add(new KeyValuePair<Rectangle, object>(box, legend));
					int y = box.Top + 3;
					for (int i = 0; i < Series.Count; i++)
					{
						if (!Series[i].ShowInLegend)
							continue;
						using (var brush = new SolidBrush(GetSeriesColor(i)))
							g.FillRectangle(brush, box.Left + 3, y + 2, 10, 10);
						g.DrawString(Series[i].GetCaption(), font, Brushes.Black, box.Left + 16, y);
						y += 16;
					}
					plot.Width = box.Left - plot.Left - 8;
				}
				ChartArea area = ChartAreas.Count > 0 ? ChartAreas[0] : null;
				if (area != null)
				{
					regions.Add(new KeyValuePair<Rectangle, object>(plot, area));
					// An area set to 3D is still drawn flat here, with only the text "3D" in its
					// corner, unlike the library, which draws the area in three dimensions.
					if (area.Area3DStyle.Enable3D)
						g.DrawString("3D", font, Brushes.DimGray, plot.Right - 20, plot.Top);
					DrawArea(g, area, plot, font);
					DrawAxisLabels(g, area, plot, font);
				}
				foreach (Annotation annotation in Annotations)
				{
					var r = new Rectangle(plot.Left + (int)(annotation.X * plot.Width / 100), plot.Top + (int)(annotation.Y * plot.Height / 100),
						(int)(annotation.Width * plot.Width / 100), (int)(annotation.Height * plot.Height / 100));
					annotation.Paint(g, r, font);
					regions.Add(new KeyValuePair<Rectangle, object>(r, annotation));
				}
			}
			UnPrepareData();
			return bitmap;
		}

		void DrawArea(Graphics g, ChartArea area, Rectangle plot, Font font)
		{
			var seriesIndexes = new List<int>();
			for (int i = 0; i < Series.Count; i++)
				if (Series[i].Enabled && (Series[i].ChartArea == area.Name || ChartAreas.GetIndex(Series[i].ChartArea) < 0))
					seriesIndexes.Add(i);
			if (seriesIndexes.Count == 0)
				return;
			SeriesChartType firstType = Series[seriesIndexes[0]].Type;
			// Here only the first series of the area is drawn when its type is Pie or Doughnut,
			// and a doughnut comes out as a full pie. The library leaves a hole in the middle of a
			// doughnut.
			if (firstType == SeriesChartType.Pie || firstType == SeriesChartType.Doughnut)
			{
				DrawSlices(g, seriesIndexes[0], plot);
				return;
			}
			double max = 0, min = 0;
			int points = 0;
			foreach (int i in seriesIndexes)
			{
				points = Math.Max(points, Series[i].Points.Count);
				foreach (DataPoint p in Series[i].Points)
					foreach (double v in p.YValues)
					{
						max = Math.Max(max, v);
						min = Math.Min(min, v);
					}
			}
			if (points == 0 || max == min)
				return;
			double viewFrom, viewTo;
			GetRangeInView(area.AxisX, 0.5, points + 0.5, out viewFrom, out viewTo);
			GetRangeInView(area.AxisY, min, max, out min, out max);
			bool bars = firstType == SeriesChartType.Bar || firstType == SeriesChartType.StackedBar || firstType == SeriesChartType.StackedBar100;
			bool reverseY = area.AxisY.Reverse, reverseX = area.AxisX.Reverse;
			if (area.AxisX.Interlaced || area.AxisY.Interlaced)
				for (int k = 0; k < points; k += 2)
					g.FillRectangle(Brushes.WhiteSmoke, plot.Left + k * plot.Width / points, plot.Top, plot.Width / points, plot.Height);
			using (var gridPen = new Pen(Color.Gainsboro))
			{
				if (area.AxisY.MajorGrid.Enabled)
					for (int k = 0; k <= 4; k++)
						g.DrawLine(gridPen, plot.Left, plot.Top + k * plot.Height / 4, plot.Right, plot.Top + k * plot.Height / 4);
				if (area.AxisX.MajorGrid.Enabled)
					for (int k = 0; k <= points; k++)
						g.DrawLine(gridPen, plot.Left + k * plot.Width / points, plot.Top, plot.Left + k * plot.Width / points, plot.Bottom);
			}
			if (area.AxisY.MinorGrid.Enabled || area.AxisX.MinorGrid.Enabled)
				using (var minorPen = new Pen(Color.FromArgb(60, Color.Gray)) { DashStyle = DashStyle.Dot })
					for (int k = 0; k <= 8; k++)
						g.DrawLine(minorPen, plot.Left, plot.Top + k * plot.Height / 8, plot.Right, plot.Top + k * plot.Height / 8);
			g.DrawRectangle(Pens.Black, plot);
			g.DrawString(max.ToString("G4"), font, Brushes.Black, 2, reverseY ? plot.Bottom - 12 : plot.Top);
			Func<double, float> valueY = v => (float)(reverseY ? plot.Top + (v - min) / (max - min) * plot.Height : plot.Bottom - (v - min) / (max - min) * plot.Height);
			g.SetClip(plot);
			float slot = (float)(plot.Width / (viewTo - viewFrom)), barWidth = slot * 0.8f / seriesIndexes.Count;
			OnCustomize(g, area, plot);
			for (int s = 0; s < seriesIndexes.Count; s++)
			{
				int index = seriesIndexes[s];
				Series series = Series[index];
				Color color = GetSeriesColor(index);
				if (PaintByType(g, area, plot, series, color))
					continue;
				var line = new List<PointF>();
				for (int k = 0; k < series.Points.Count; k++)
				{
					if (k + 1 < viewFrom || k + 1 > viewTo)
						continue;
					float column = (float)(reverseX ? viewTo - k - 1.5 : k + 0.5 - viewFrom);
					double value = series.Points[k].YValues.Length > 0 ? series.Points[k].YValues[0] : 0;
					float y = valueY(value), zero = valueY(Math.Max(min, 0));
					Rectangle r;
					switch (series.Type)
					{
						case SeriesChartType.Line: case SeriesChartType.Spline: case SeriesChartType.StepLine: case SeriesChartType.FastLine:
						case SeriesChartType.Point: case SeriesChartType.FastPoint: case SeriesChartType.Bubble:
						// Stacked area, column and bar types are not stacked in this stub: each
						// series is drawn from zero on its own, unlike the library, which puts
						// each series on top of the ones before it.
						case SeriesChartType.Area: case SeriesChartType.SplineArea: case SeriesChartType.StackedArea: case SeriesChartType.StackedArea100:
						case SeriesChartType.ErrorBar:
							// Bubbles are drawn as the same small dot as points, unlike the
							// library, which sizes each bubble by the point's second Y value.
							var p = new PointF(plot.Left + (column + 0.5f) * slot, y);
							line.Add(p);
							r = new Rectangle((int)p.X - 4, (int)p.Y - 4, 8, 8);
							using (var brush = new SolidBrush(color))
								g.FillEllipse(brush, p.X - 3, p.Y - 3, 6, 6);
							break;
						default:
							if (bars)
							{
								float bh = (float)plot.Height / points * 0.8f / seriesIndexes.Count;
								float x = (float)((value - min) / (max - min) * plot.Width);
								r = Rectangle.Round(new RectangleF(plot.Left, plot.Top + column * plot.Height / (float)points + s * bh, x, bh));
							}
							else
								r = Rectangle.Round(new RectangleF(plot.Left + column * slot + slot * 0.1f + s * barWidth, Math.Min(y, zero), barWidth, Math.Abs(zero - y)));
							using (var brush = new SolidBrush(color))
								g.FillRectangle(brush, r);
							break;
					}
					regions.Add(new KeyValuePair<Rectangle, object>(r, series));
				}
				if (series.Type == SeriesChartType.ErrorBar && series.Points.Count == 0)
					DrawErrorBars(g, series, color, points, slot, reverseX, valueY);
				if (line.Count > 1)
					using (var pen = new Pen(color, Math.Max(1, series.BorderWidth)))
					{
						if (series.Type == SeriesChartType.Area || series.Type == SeriesChartType.SplineArea
							|| series.Type == SeriesChartType.StackedArea || series.Type == SeriesChartType.StackedArea100)
						{
							var polygon = new List<PointF>(line) { new PointF(line[line.Count - 1].X, valueY(Math.Max(min, 0))), new PointF(line[0].X, valueY(Math.Max(min, 0))) };
							using (var brush = new SolidBrush(Color.FromArgb(160, color)))
								g.FillPolygon(brush, polygon.ToArray());
						}
						else if (series.Type != SeriesChartType.Point && series.Type != SeriesChartType.FastPoint && series.Type != SeriesChartType.Bubble)
							g.DrawLines(pen, line.ToArray());
					}
			}
			g.ResetClip();
		}

		/// <summary>
		/// An error bar series without points of its own draws, at each point of the series its
		/// ErrorBarSeries attribute names, a bar of the standard error (or deviation) of that series' values.
		/// </summary>
		void DrawErrorBars(Graphics g, Series series, Color color, int points, float slot, bool reverseX, Func<double, float> valueY)
		{
			string source = (series["ErrorBarSeries"] ?? "").Split(':')[0];
			int index = Series.GetIndex(source);
			if (index < 0 || Series[index].Points.Count == 0)
				return;
			Series linked = Series[index];
			double sum = 0, sq = 0;
			foreach (DataPoint p in linked.Points)
				sum += p.YValues[0];
			double mean = sum / linked.Points.Count;
			foreach (DataPoint p in linked.Points)
				sq += (p.YValues[0] - mean) * (p.YValues[0] - mean);
			double deviation = Math.Sqrt(sq / linked.Points.Count);
			double error = (series["ErrorBarType"] ?? "").StartsWith("StandardDeviation", StringComparison.OrdinalIgnoreCase)
				? deviation : deviation / Math.Sqrt(linked.Points.Count);
			using (var pen = new Pen(color, 2))
				for (int k = 0; k < linked.Points.Count; k++)
				{
					int column = reverseX ? points - 1 - k : k;
					float x = regionsCenter(linked, k, column, slot);
					float top = valueY(linked.Points[k].YValues[0] + error), bottom = valueY(linked.Points[k].YValues[0] - error);
					g.DrawLine(pen, x, top, x, bottom);
					g.DrawLine(pen, x - 4, top, x + 4, top);
					g.DrawLine(pen, x - 4, bottom, x + 4, bottom);
					regions.Add(new KeyValuePair<Rectangle, object>(Rectangle.Round(RectangleF.FromLTRB(x - 4, Math.Min(top, bottom), x + 4, Math.Max(top, bottom))), series));
				}
		}

		/// <summary>The middle of a point's column or marker as drawn.</summary>
		float regionsCenter(Series series, int pointIndex, int column, float slot)
		{
			int seen = 0;
			foreach (var region in regions)
				if (region.Value == series && seen++ == pointIndex)
					return region.Key.Left + region.Key.Width / 2f;
			return 40 + (column + 0.5f) * slot;
		}

		void DrawSlices(Graphics g, int index, Rectangle plot)
		{
			Series series = Series[index];
			double total = 0;
			foreach (DataPoint p in series.Points)
				total += Math.Abs(p.YValues[0]);
			if (total == 0)
				return;
			int size = Math.Min(plot.Width, plot.Height) - 10;
			var r = new Rectangle(plot.Left + (plot.Width - size) / 2, plot.Top + (plot.Height - size) / 2, size, size);
			Color[] colors = GetPaletteColors(Palette);
			float start = -90;
			for (int k = 0; k < series.Points.Count; k++)
			{
				float sweep = (float)(360 * Math.Abs(series.Points[k].YValues[0]) / total);
				using (var brush = new SolidBrush(colors[k % colors.Length]))
					g.FillPie(brush, r, start, sweep);
				start += sweep;
			}
			regions.Add(new KeyValuePair<Rectangle, object>(r, series));
		}
	}
}
