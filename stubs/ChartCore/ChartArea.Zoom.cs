// Stand-in for the chart engine's chart area members that the area zoom helper (AreaZoomHelper) reads
// and sets: the area's cursors, its positions, its alignment, its series, and its layout, which the
// plain drawing makes (the plot rectangle in pixels of the chart picture).
using System;
using System.Collections;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	public partial class ChartAreaAxes : ChartElement
	{
		internal override CommonElements Common { get { return chart != null ? chart.Common : null; } }
	}

	public partial class ChartArea
	{
		Cursor cursorX, cursorY;
		public Cursor CursorX { get { return cursorX ?? (cursorX = new Cursor { axis = AxisX }); } }
		public Cursor CursorY { get { return cursorY ?? (cursorY = new Cursor { axis = AxisY }); } }
		public readonly ElementPosition InnerPlotPosition = new ElementPosition();
		public string AlignWithChartArea = "NotSet";
		public AreaAlignOrientations AlignOrientation = AreaAlignOrientations.Vertical;
		internal bool SwitchValueAxes;
		internal bool IsValid = true;
		internal object _ZoomingEngineReference;

		internal ArrayList seriesNames { get { return new ArrayList(GetSeriesNames()); } }

		internal ArrayList GetSeriesList()
		{
			var list = new ArrayList();
			foreach (string name in GetSeriesNames())
				list.Add(chart.Series[name]);
			return list;
		}

		internal ArrayList GetXAxesSeries(AxisType type, string subAxisName)
		{
			var list = new ArrayList();
			foreach (Series series in GetSeriesList())
				if (series.XAxisType == type)
					list.Add(series.Name);
			return list;
		}

		/// <summary>The plot of the area in pixels of the chart picture, as the plain drawing lays it out.</summary>
		internal Rectangle GetPlotRectangle() { return chart != null ? chart.GetPlotRectangle(this) : Rectangle.Empty; }

		internal SizeF GetPictureSize() { return chart != null ? new SizeF(chart.PixelWidthOf(), chart.PixelHeightOf()) : new SizeF(1, 1); }

		internal bool GetSizeIsInvalid() { Rectangle plot = GetPlotRectangle(); return plot.Width <= 0 || plot.Height <= 0; }

		/// <summary>Lays the area out again: the axes' ranges and the plot, with the positions in percent of the picture.</summary>
		internal void ReCalc()
		{
			if (chart == null)
				return;
			chart.CalculateAxes(this);
			Rectangle plot = GetPlotRectangle();
			SizeF size = GetPictureSize();
			var relative = new RectangleF(plot.X * 100f / size.Width, plot.Y * 100f / size.Height, plot.Width * 100f / size.Width, plot.Height * 100f / size.Height);
			if (Position.Auto)
				Position.SetPosition(0, 0, 100, 100);
			if (InnerPlotPosition.Auto)
				InnerPlotPosition.SetPosition(relative.X, relative.Y, relative.Width, relative.Height);
			PlotAreaPosition.SetPosition(relative.X, relative.Y, relative.Width, relative.Height);
		}

		// The plain layout has no automatic steps to hold back.
		internal void DisableAutoLayout() { }
		internal void EnableAutoLayout() { }

		internal void Render(ChartGraphics graph) { ReCalc(); }
	}

	public partial class ElementPosition
	{
		internal bool SizeTypePosition;
		internal void FromRectangleF(RectangleF rect) { SetPosition(rect.X, rect.Y, rect.Width, rect.Height); Auto = false; }
		internal void SetPositionNoAuto(float x, float y, float width, float height) { SetPosition(x, y, width, height); Auto = false; }
	}

	public partial class ChartPicture
	{
		internal bool isZoomRendering;
	}
}
