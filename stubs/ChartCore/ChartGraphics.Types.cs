// Stand-in for the chart engine's graphics (ChartGraphics), the part the chart types and border skins
// draw through: relative (0-100) and pixel coordinates, and plain fills, lines, paths and clipping over
// System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl
{
	internal partial class ChartGraphics
	{
		internal PointF GetAbsolutePoint(PointF point)
		{
			return new PointF(point.X * (width - 1) / 100f, point.Y * (height - 1) / 100f);
		}

		internal RectangleF GetAbsoluteRectangle(RectangleF rect)
		{
			PointF p = GetAbsolutePoint(rect.Location);
			return new RectangleF(p, new SizeF(rect.Width * (width - 1) / 100f, rect.Height * (height - 1) / 100f));
		}

		internal PointF GetRelativePoint(PointF point)
		{
			return new PointF(point.X * 100f / Math.Max(1, width - 1), point.Y * 100f / Math.Max(1, height - 1));
		}

		internal RectangleF GetRelativeRectangle(RectangleF rect)
		{
			return new RectangleF(GetRelativePoint(rect.Location), GetRelativeSize(rect.Size));
		}

		/// <summary>The rectangle rounded to whole pixels.</summary>
		internal RectangleF Round(RectangleF rect)
		{
			return RectangleF.FromLTRB((float)Math.Round(rect.Left), (float)Math.Round(rect.Top), (float)Math.Round(rect.Right), (float)Math.Round(rect.Bottom));
		}

		/// <summary>A rectangle path with rounded corners; radii holds two values a corner, clockwise from the top left.</summary>
		internal GraphicsPath CreateRoundedRectPath(RectangleF rect, float[] radii)
		{
			var path = new GraphicsPath();
			float[] r = new float[8];
			for (int i = 0; i < 8; i++)
				r[i] = Math.Max(0.01f, Math.Min(radii[i], Math.Min(rect.Width, rect.Height) / 2f));
			path.AddArc(rect.X, rect.Y, 2 * r[0], 2 * r[1], 180, 90);
			path.AddArc(rect.Right - 2 * r[2], rect.Y, 2 * r[2], 2 * r[3], 270, 90);
			path.AddArc(rect.Right - 2 * r[4], rect.Bottom - 2 * r[5], 2 * r[4], 2 * r[5], 0, 90);
			path.AddArc(rect.X, rect.Bottom - 2 * r[7], 2 * r[6], 2 * r[7], 90, 90);
			path.CloseFigure();
			return path;
		}

		/// <summary>A soft rounded shadow: centerColor inside, fading to surroundColor over the last radius pixels (times shadowScale).</summary>
		internal void DrawRoundedRectShadowAbs(RectangleF rect, float[] radii, float radius, Color centerColor, Color surroundColor, float shadowScale)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			using (GraphicsPath path = CreateRoundedRectPath(rect, radii))
			using (var brush = new PathGradientBrush(path))
			{
				brush.CenterColor = centerColor;
				brush.SurroundColors = new[] { surroundColor };
				float fade = radius * shadowScale;
				brush.FocusScales = new PointF(Math.Max(0f, 1f - 2f * fade / rect.Width), Math.Max(0f, 1f - 2f * fade / rect.Height));
				Graphics.FillPath(brush, path);
			}
		}

		/// <summary>Fills a pixel path with the back colour (or its gradient) and draws its border.</summary>
		internal void DrawPathAbs(GraphicsPath path, Color backColor, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode,
			Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor,
			Color borderColor, int borderWidth, ChartDashStyle borderStyle, PenAlignment penAlignment)
		{
			if (path == null)
				return;
			RectangleF bounds = path.GetBounds();
			using (Brush brush = CreateBrush(bounds, backColor, backGradientType, backGradientEndColor))
				Graphics.FillPath(brush, path);
			if (!borderColor.IsEmpty && borderWidth > 0 && borderStyle != ChartDashStyle.NotSet)
				using (var pen = new Pen(borderColor, borderWidth) { Alignment = penAlignment, DashStyle = GetPenStyle(borderStyle) })
					Graphics.DrawPath(pen, path);
		}

		/// <summary>A solid brush, or a linear gradient to the end colour.</summary>
		internal Brush CreateBrush(RectangleF rect, Color backColor, GradientType backGradientType, Color backGradientEndColor)
		{
			if (backGradientType == GradientType.None || backGradientEndColor.IsEmpty || rect.Width <= 0 || rect.Height <= 0)
				return new SolidBrush(backColor);
			return new LinearGradientBrush(rect, backColor, backGradientEndColor,
				backGradientType == GradientType.TopBottom ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);
		}

		internal DashStyle GetPenStyle(ChartDashStyle style)
		{
			switch (style)
			{
				case ChartDashStyle.Dash: return DashStyle.Dash;
				case ChartDashStyle.DashDot: return DashStyle.DashDot;
				case ChartDashStyle.DashDotDot: return DashStyle.DashDotDot;
				case ChartDashStyle.Dot: return DashStyle.Dot;
				default: return DashStyle.Solid;
			}
		}

		internal Region Clip
		{
			get { return Graphics.Clip; }
			set { Graphics.Clip = value; }
		}

		internal void FillRectangle(Brush brush, RectangleF rect) { Graphics.FillRectangle(brush, rect); }

		internal void DrawEllipse(Pen pen, float x, float y, float width, float height) { Graphics.DrawEllipse(pen, x, y, width, height); }

		internal void DrawLine(Pen pen, float x1, float y1, float x2, float y2) { Graphics.DrawLine(pen, x1, y1, x2, y2); }

		internal void FillPath(Brush brush, GraphicsPath path) { Graphics.FillPath(brush, path); }

		internal void DrawPath(Pen pen, GraphicsPath path) { Graphics.DrawPath(pen, path); }

		/// <summary>A line between two relative points, with its shadow first when shadowOffset is set.</summary>
		internal void DrawLine(Color color, int width, ChartDashStyle style, PointF firstPoint, PointF secondPoint, Color shadowColor, int shadowOffset)
		{
			PointF p1 = GetAbsolutePoint(firstPoint), p2 = GetAbsolutePoint(secondPoint);
			if (shadowOffset != 0)
				using (var shadow = new Pen(shadowColor, width))
					Graphics.DrawLine(shadow, p1.X + shadowOffset, p1.Y + shadowOffset, p2.X + shadowOffset, p2.Y + shadowOffset);
			using (var pen = new Pen(color, width) { DashStyle = GetPenStyle(style) })
				Graphics.DrawLine(pen, p1, p2);
		}
	}
}
