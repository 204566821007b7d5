// Stand-in for the chart engine's web control (Chart): a server control that keeps its series and
// renders a plain PNG of them through System.Drawing (one slice a point for Pie, with the title; a
// point whose custom attributes say Exploded=true is pulled out), inline as an <img>, with an image
// map whose areas carry each point's Href and ToolTip, keywords #INDEX, #VALX, #VAL, #PERCENT replaced.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl
{
	public partial class Chart : System.Web.UI.WebControls.WebControl
	{
		public readonly SeriesCollection Series = new SeriesCollection();
		public string Title = "";

		static readonly Color[] PieColors = {
			Color.RoyalBlue, Color.Orange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple, Color.Gold,
			Color.DeepSkyBlue, Color.SaddleBrown, Color.HotPink, Color.Olive, Color.Teal, Color.SlateGray };

		int PixelWidth { get { return Width.IsEmpty ? 300 : (int)Width.Value; } }
		int PixelHeight { get { return Height.IsEmpty ? 300 : (int)Height.Value; } }

		/// <summary>The text with the point's keywords replaced; #VAL and #PERCENT may carry a {format}.</summary>
		internal static string Keywords(string text, Series series, int index)
		{
			DataPoint point = series.Points[index];
			double total = 0;
			foreach (DataPoint p in series.Points)
				total += Math.Abs(p.YValues[0]);
			// Only #INDEX, #VALX, #VAL and #PERCENT are replaced here. Any other keyword the chart
			// engine knows, such as #SERIESNAME or #TOTAL, stays in the text as written.
			return Regex.Replace(text ?? "", @"#(INDEX|VALX|VAL|PERCENT)(\{([^}]*)\})?", m =>
			{
				string format = m.Groups[3].Value;
				switch (m.Groups[1].Value)
				{
					case "INDEX": return index.ToString(CultureInfo.InvariantCulture);
					case "VALX": return point.AxisLabel != "" ? point.AxisLabel : point.XValue.ToString(format);
					case "VAL": return point.YValues[0].ToString(format);
					default: return (total == 0 ? 0 : Math.Abs(point.YValues[0]) / total).ToString(format == "" ? "P" : format);
				}
			});
		}

		protected override void Render(HtmlTextWriter writer)
		{
			int width = PixelWidth, height = PixelHeight;
			var map = new StringBuilder();
			byte[] png;
			using (var bitmap = new Bitmap(width, height))
			{
				lock (DrawingLock)
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.Clear(Color.White);
					int top = 0;
					if (!string.IsNullOrEmpty(Title))
						using (var font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold))
						{
							top = (int)g.MeasureString(Title, font).Height + 6;
							g.DrawString(Title, font, Brushes.Black, new RectangleF(0, 3, width, top),
								new StringFormat { Alignment = StringAlignment.Center });
						}
					// Only series whose ChartType is Pie are drawn. The chart engine draws each of
					// its chart types, so here a series of any other type leaves nothing on the
					// picture and adds no map areas.
					foreach (Series series in Series)
						if (series.ChartType == "Pie")
							DrawPie(g, series, new Rectangle(0, top, width, height - top), map);
				}
				using (var stream = new MemoryStream())
				{
					bitmap.Save(stream, ImageFormat.Png);
					png = stream.ToArray();
				}
			}
			string mapName = ClientID + "ImageMap";
			writer.Write("<img id=\"" + ClientID + "\" src=\"data:image/png;base64," + Convert.ToBase64String(png)
				+ "\" width=\"" + width + "\" height=\"" + height + "\" usemap=\"#" + mapName + "\" style=\"border-width:0px;\" alt=\"\" />");
			writer.Write("<map name=\"" + mapName + "\" id=\"" + mapName + "\">" + map + "</map>");
		}

		/// <summary>Draws one slice a point, clockwise from the top, and adds each slice's map area.</summary>
		void DrawPie(Graphics g, Series series, Rectangle bounds, StringBuilder map)
		{
			double total = 0;
			foreach (DataPoint p in series.Points)
				total += Math.Abs(p.YValues[0]);
			float radius = Math.Min(bounds.Width, bounds.Height) / 2f * 0.8f;
			var center = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
			if (series.ShadowOffset > 0)
				g.FillEllipse(Brushes.LightGray, center.X - radius + series.ShadowOffset, center.Y - radius + series.ShadowOffset, 2 * radius, 2 * radius);
			double start = -90;
			for (int i = 0; i < series.Points.Count; i++)
			{
				DataPoint point = series.Points[i];
				double sweep = total == 0 ? 0 : 360 * Math.Abs(point.YValues[0]) / total;
				if (sweep <= 0)
					continue;
				PointF c = center;
				if (string.Equals(point.GetCustomAttribute("Exploded"), "true", StringComparison.OrdinalIgnoreCase))
				{
					double mid = (start + sweep / 2) * Math.PI / 180;
					c = new PointF(c.X + (float)(radius * 0.2 * Math.Cos(mid)), c.Y + (float)(radius * 0.2 * Math.Sin(mid)));
				}
				var rect = new RectangleF(c.X - radius, c.Y - radius, 2 * radius, 2 * radius);
				using (var brush = new SolidBrush(PieColors[i % PieColors.Length]))
					g.FillPie(brush, rect.X, rect.Y, rect.Width, rect.Height, (float)start, (float)sweep);
				if (!series.BorderColor.IsEmpty)
					using (var pen = new Pen(series.BorderColor))
						g.DrawPie(pen, rect.X, rect.Y, rect.Width, rect.Height, (float)start, (float)sweep);

				// The area: the centre, then points along the arc.
				var coords = new List<string> { (int)c.X + "," + (int)c.Y };
				int steps = Math.Max(2, (int)(sweep / 10) + 1);
				for (int s = 0; s <= steps; s++)
				{
					double a = (start + sweep * s / steps) * Math.PI / 180;
					coords.Add((int)(c.X + radius * Math.Cos(a)) + "," + (int)(c.Y + radius * Math.Sin(a)));
				}
				string toolTip = HttpUtility.HtmlAttributeEncode(Keywords(series.ToolTip, series, i));
				map.Append("<area shape=\"poly\" coords=\"" + string.Join(",", coords) + "\" title=\"" + toolTip + "\" alt=\"" + toolTip
					+ "\" href=\"" + HttpUtility.HtmlAttributeEncode(Keywords(series.Href, series, i)) + "\" />");
				start += sweep;
			}
		}
	}
}
