// Stand-in for the chart engine's area cursor and axis scroll bar, as the area zoom helper (AreaZoomHelper)
// and the scroll bar control read them: the cursor's user selection settings, and the scroll bar's
// look, buttons and place below (or beside) the plot of its axis.
using System;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	/// <summary>The cursor and range selection of a chart area along one axis.</summary>
	public class Cursor
	{
		internal Axis axis;
		public bool UserEnabled, UserSelection;
		public Color LineColor = Color.Red, SelectionColor = Color.LightGray;
		public int LineWidth = 1;
		public double SelectionStart = double.NaN, SelectionEnd = double.NaN;
		internal Axis GetAxis() { return axis; }
	}

	/// <summary>The scroll bar of a zoomed axis.</summary>
	public class AxisScrollBar
	{
		internal Axis axis;
		public bool Enabled = true;
		public double Size = 14;
		public Color BackColor = Color.Empty, LineColor = Color.Black, ButtonColor = Color.Empty;
		public ScrollBarButtonStyle Buttons = ScrollBarButtonStyle.All;

		/// <summary>The scroll bar's place in the chart picture, in percent of its size: along the plot, outside it.</summary>
		internal RectangleF GetScrollBarPosition()
		{
			Rectangle plot = axis.chartArea.GetPlotRectangle();
			SizeF picture = axis.chartArea.GetPictureSize();
			RectangleF r = axis.AxisPosition == AxisPosition.Bottom || axis.AxisPosition == AxisPosition.Top
				? new RectangleF(plot.Left, axis.AxisPosition == AxisPosition.Bottom ? plot.Bottom + 1 : plot.Top - (float)Size - 1, plot.Width, (float)Size)
				: new RectangleF(axis.AxisPosition == AxisPosition.Left ? plot.Left - (float)Size - 1 : plot.Right + 1, plot.Top, (float)Size, plot.Height);
			return new RectangleF(r.X * 100f / picture.Width, r.Y * 100f / picture.Height, r.Width * 100f / picture.Width, r.Height * 100f / picture.Height);
		}

		internal RectangleF GetRelativePosition() { return GetScrollBarPosition(); }

		/// <summary>A button's place in the scroll bar: the arrows at its ends, the reset button after the end arrow.</summary>
		internal RectangleF GetScrollBarButtonPositionRelativeToScrollBar(RectangleF bar, ScrollBarButtonType type)
		{
			bool horizontal = bar.Width > bar.Height;
			float side = horizontal ? bar.Height : bar.Width;
			SizeF picture = axis.chartArea.GetPictureSize();
			float sideX = horizontal ? side * picture.Height / picture.Width : side, sideY = horizontal ? side : side * picture.Width / picture.Height;
			int slot = type == ScrollBarButtonType.SmallDecrement ? 0 : type == ScrollBarButtonType.ZoomReset ? -1 : -2;
			if (slot == 0)
				return new RectangleF(bar.X, bar.Y, sideX, sideY);
			return horizontal ? new RectangleF(bar.Right + slot * sideX, bar.Y, sideX, sideY) : new RectangleF(bar.X, bar.Bottom + slot * sideY, sideX, sideY);
		}
	}
}
