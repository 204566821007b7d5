// Stand-in for the chart engine's axis view (AxisScaleView): the part of an axis's range in view, its
// position and size, zooming (with the views zoomed from kept to go back to) and scrolling, which stop
// at the ends of the axis's range.
using System;
using System.Collections;

namespace Dundas.Charting.WebControl
{
	public class AxisScaleView
	{
		readonly Axis axis;
		double position = double.NaN;
		internal ArrayList dataStates = new ArrayList();
		internal bool zoomInProgress;
		public double Size = double.NaN, MinSize = double.NaN;
		public DateTimeIntervalType SizeType = DateTimeIntervalType.Auto;

		internal AxisScaleView(Axis axis) { this.axis = axis; }

		/// <summary>The start of the view; kept within the axis's range when zoomed.</summary>
		public double Position
		{
			get { return position; }
			set
			{
				if (IsZoomed && !double.IsNaN(value) && !double.IsNaN(axis.Minimum) && !double.IsNaN(axis.Maximum))
					value = Math.Max(axis.Minimum, Math.Min(value, axis.Maximum - Size));
				position = value;
			}
		}

		public bool IsZoomed { get { return !double.IsNaN(Size) && Size > 0 && !double.IsNaN(position); } }

		internal double GetViewSize() { return IsZoomed ? Size : axis.Maximum - axis.Minimum; }
		/// <summary>The smallest view the axis zooms to (none when MinSize is not set).</summary>
		internal double GetCurrentViewSize() { return double.IsNaN(MinSize) ? 0 : MinSize; }

		internal void ZoomInternal(double viewPosition, double viewSize, DateTimeIntervalType sizeType, bool fireEvents, bool saveState)
		{
			if (saveState)
				SaveDataState();
			Size = viewSize;
			SizeType = sizeType;
			position = viewPosition;
			Position = viewPosition;
		}

		public void Zoom(double viewPosition, double viewSize, DateTimeIntervalType sizeType) { ZoomInternal(viewPosition, viewSize, sizeType, false, false); }

		public void Scroll(double newPosition) { Position = newPosition; }

		/// <summary>Goes back to the whole range.</summary>
		public void ZoomReset()
		{
			dataStates.Clear();
			Size = double.NaN;
			position = double.NaN;
		}

		internal void SaveDataState() { dataStates.Add(new[] { position, Size }); }

		internal void CalculateCustomLabelsIndexes() { }
	}
}
