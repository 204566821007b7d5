// Stand-in for the chart engine's zoom and scroll types that the area zoom helper (AreaZoomHelper), the
// axis zoom state (AxisZoomState) and the scroll bar (ScrollBarControl) name: axis positions and
// sections, the zoom state fields kept between requests, the engine's zoom states, the scroll bar's
// buttons, and the image map areas cut with the zoom tiles.
using System;

namespace Dundas.Charting.WebControl
{
	public enum AxisPosition { Left, Right, Top, Bottom }

	public enum AxisSection { Horizontal, Vertical }

	[Flags]
	public enum LabelsAutoFitStyle { None = 0, IncreaseFont = 1, DecreaseFont = 2, OffsetLabels = 4, LabelsAngleStep30 = 8, LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64 }

	public enum ScrollBarButtonType { ThumbTracker, SmallDecrement, SmallIncrement, LargeDecrement, LargeIncrement, ZoomReset }

	[Flags]
	public enum ScrollBarButtonStyle { None = 0, SmallScroll = 1, ResetZoom = 2, All = 3 }

	public enum AreaAlignOrientations { None, Vertical, Horizontal, All }

	/// <summary>The zoom state kept for an area and its axes between requests.</summary>
	internal enum ZoomFields
	{
		AreaHashName, AreaInnerPosition, AreaPlotPosition, AreaPosition, AreaSaved,
		AxisFontAngle, AxisFontSize, AxisGroupingLabelsSizes, AxisGroupingTotalLabelsAdjustment, AxisGroupingTotalLabelsSize,
		AxisLabelAutoFit, AxisLabelIntervals, AxisLabelSize, AxisMajorGridIntervals, AxisMajorTickMarkIntervals, AxisMargin,
		AxisMaximum, AxisMaximumView, AxisMinimum, AxisMinimumView, AxisMinorGridIntervals, AxisMinorTickMarkIntervals,
		AxisOffsetLabelsFlag, AxisParamSuffix, AxisPixelValueRatio, AxisSaved, AxisScrollBarPosition,
		ViewDataState, ViewPosition, ViewSize, ViewSizeType
	}

	public enum MapAreaShape { Rectangle, Circle, Polygon }

	/// <summary>An image map area of the chart.</summary>
	public class MapArea
	{
		public MapAreaShape Shape = MapAreaShape.Rectangle;
		public string Href = "", ToolTip = "", MapAreaAttributes = "";
		public float[] Coordinates = new float[4];
		internal MapArea Copy()
		{
			var copy = (MapArea)MemberwiseClone();
			copy.Coordinates = (float[])Coordinates.Clone();
			return copy;
		}
	}
}

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>The zoom engine's states.</summary>
	[Flags]
	internal enum ZoomEngineState { None = 0, FirstRender = 1 }
}
