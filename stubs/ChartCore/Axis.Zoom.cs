// Stand-in for the chart engine's axis members that the axis zoom state (AxisZoomState) and the area
// zoom helper (AreaZoomHelper) read and set: the axis's side, range and margin, its scroll bar, the
// label and interval settings kept while zoomed, and the conversion between axis values and pixels
// of the plain drawing (the range in view spread over the plot of its area).
using System;
using System.Collections;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	/// <summary>An element of the chart that knows the chart's common objects.</summary>
	public class ChartElement
	{
		internal virtual CommonElements Common { get { return null; } }
		internal CommonElements GetCommon() { return Common; }

		/// <summary>True when the named series are drawn by point index: the plain drawing places every series' points by their index.</summary>
		internal bool IndexedSeries(string[] seriesNames) { return true; }
	}

	public partial class Axis : ChartElement
	{
		public readonly AxisScrollBar ScrollBar = new AxisScrollBar();
		internal double marginValue;
		public bool LabelsAutoFit = true;
		public LabelsAutoFitStyle LabelsAutoFitStyle = LabelsAutoFitStyle.DecreaseFont | LabelsAutoFitStyle.OffsetLabels | LabelsAutoFitStyle.LabelsAngleStep90;
		public string SubAxisName = "";
		public int LineWidth = 1;
		internal float[] groupingLabelSizes, fixedGroupingLabelSizes;
		internal float totalGroupingLabelsSize = -1, totalGroupingLabelsAdjustment, labelSize = -1;
		internal float fixedTotalGroupingLabelsSize = -1, fixedTotalGroupingLabelsAdjustment, fixedLabelSize = -1;
		internal int autoLabelOffset, autoLabelAngle;
		internal Font autoLabelFont;

		internal override CommonElements Common { get { return chartArea != null && chartArea.chart != null ? chartArea.chart.Common : null; } }
		internal AxisName axisName { get { return Type; } }
		internal LabelStyle labelStyle { get { return LabelStyle; } }
		internal Grid majorGrid { get { return MajorGrid; } }
		internal Grid minorGrid { get { return MinorGrid; } }
		internal TickMark majorTickMark { get { return MajorTickMark; } }
		internal TickMark minorTickMark { get { return MinorTickMark; } }
		internal bool Visible { get { return Enabled != AxisEnabled.False; } }
		internal ArrayList GetDataStates() { return View.dataStates; }

		public AxisPosition AxisPosition
		{
			get
			{
				switch (Type)
				{
					case AxisName.X: return AxisPosition.Bottom;
					case AxisName.X2: return AxisPosition.Top;
					case AxisName.Y2: return AxisPosition.Right;
					default: return AxisPosition.Left;
				}
			}
		}

		bool IsHorizontal { get { return AxisPosition == AxisPosition.Bottom || AxisPosition == AxisPosition.Top; } }

		/// <summary>Sets the range the axis shows when it is not fixed: the point indexes (with half a point of margin) for X, the values for Y.</summary>
		internal void CalculateRange(double dataMinimum, double dataMaximum)
		{
			if (double.IsNaN(Minimum) && double.IsNaN(Maximum))
			{
				marginValue = Margin && IsHorizontal ? 0.5 : 0;
				Minimum = dataMinimum - marginValue;
				Maximum = dataMaximum + marginValue;
			}
		}

		void GetViewRange(out double from, out double to)
		{
			from = View.IsZoomed ? View.Position : Minimum;
			to = View.IsZoomed ? View.Position + View.Size : Maximum;
		}

		/// <summary>The pixel of an axis value in the chart picture.</summary>
		public double ValueToPixelPosition(double value)
		{
			double from, to;
			GetViewRange(out from, out to);
			Rectangle plot = chartArea.GetPlotRectangle();
			if (double.IsNaN(value) || to == from || plot.IsEmpty)
				return double.NaN;
			double share = (value - from) / (to - from);
			if (IsHorizontal)
				return Reverse ? plot.Right - share * plot.Width : plot.Left + share * plot.Width;
			return Reverse ? plot.Top + share * plot.Height : plot.Bottom - share * plot.Height;
		}

		/// <summary>The axis value at a pixel of the chart picture.</summary>
		public double PixelPositionToValue(double position, bool validate)
		{
			double from, to;
			GetViewRange(out from, out to);
			Rectangle plot = chartArea.GetPlotRectangle();
			if (plot.IsEmpty)
				return double.NaN;
			double share = IsHorizontal ? (Reverse ? plot.Right - position : position - plot.Left) / plot.Width
				: (Reverse ? position - plot.Top : plot.Bottom - position) / plot.Height;
			return from + share * (to - from);
		}
	}

	public partial class LabelStyle
	{
		public Font Font = new Font(ChartPicture.GetDefaultFontFamilyName(), 8f);
		public int FontAngle;
		public bool OffsetLabels;
		public double Interval, IntervalOffset;
		public DateTimeIntervalType IntervalType = DateTimeIntervalType.Auto, IntervalOffsetType = DateTimeIntervalType.Auto;
	}

	public partial class Grid
	{
		public double Interval, IntervalOffset;
		public DateTimeIntervalType IntervalType = DateTimeIntervalType.Auto, IntervalOffsetType = DateTimeIntervalType.Auto;
	}

	public partial class TickMark
	{
		public ChartDashStyle BorderStyle = ChartDashStyle.Solid;
		public int BorderWidth = 1;
	}
}
