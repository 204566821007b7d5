// Stand-in for the chart engine's 3D drawing as the line chart types reach it (DataPoint3D, the 3D line,
// the previous point of a 3D point list). The plain PNG draws a 3D area flat: a 3D line is drawn as the
// 2D line between its two points, and the 3D transformation and lighting change nothing.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl
{
	/// <summary>The area's 3D transformation (identity in the flat drawing).</summary>
	internal partial class Matrix3D { }

	[Flags]
	internal enum DrawingOperationType { DrawElement = 1, CalcElementPath = 2 }

	internal enum SurfaceName { Front, Back, Left, Right, Top, Bottom }

	internal enum LineSegmentType { Single, First, Middle, Last }

	/// <summary>A data point with its relative position in a 3D point list; seriesPointIndex counts from 1.</summary>
	internal partial class DataPoint3D
	{
		internal DataPoint dataPoint;
		internal int seriesIndex, seriesPointIndex;
		internal double xPosition, yPosition, width, height;
	}

	public partial class ChartArea
	{
		internal bool ShowMarkers;
	}

	internal static class ChartGraphics3D
	{
		/// <summary>The point of the list whose seriesPointIndex is index (its list index in ind), else the first point.</summary>
		internal static DataPoint3D GetPrevDataPoint(ArrayList points, int index, DataPoint3D curvedWallPoint, ref int ind)
		{
			for (int i = 0; i < points.Count; i++)
				if (((DataPoint3D)points[i]).seriesPointIndex == index)
				{
					ind = i;
					return (DataPoint3D)points[i];
				}
			return (DataPoint3D)points[0];
		}
	}

	internal partial class ChartGraphics
	{
		internal bool[] clippedSegments;

		/// <summary>A path made of only one repeated point cannot be widened: false for it.</summary>
		internal static bool FixZeroLengthPath(GraphicsPath path)
		{
			PointF[] points = path.PathPoints;
			for (int i = 1; i < points.Length; i++)
				if (points[i] != points[0])
					return true;
			return false;
		}

		/// <summary>The 3D line from firstPoint to secondPoint, drawn flat; its path when asked for.</summary>
		internal GraphicsPath Draw3DLine(ChartArea area, Matrix3D matrix, LightStyle lightStyle, SurfaceName surfaceName, float positionZ, float depth,
			Color color, Color borderColor, int borderWidth, ChartDashStyle borderStyle, DataPoint3D firstPoint, DataPoint3D secondPoint, ArrayList points,
			int pointIndex, float tension, DrawingOperationType operationType, LineSegmentType segmentType, bool forceThinBorder, bool forceThickBorder,
			bool reversedSeriesOrder, bool multiSeries, int yValueIndex, bool clipInsideArea)
		{
			PointF p1 = GetAbsolutePoint(new PointF((float)firstPoint.xPosition, (float)firstPoint.yPosition));
			PointF p2 = GetAbsolutePoint(new PointF((float)secondPoint.xPosition, (float)secondPoint.yPosition));
			if ((operationType & DrawingOperationType.DrawElement) != 0)
				using (var pen = new Pen(color, Math.Max(1, borderWidth)) { DashStyle = GetPenStyle(borderStyle) })
					Graphics.DrawLine(pen, p1, p2);
			if ((operationType & DrawingOperationType.CalcElementPath) == 0)
				return null;
			var path = new GraphicsPath();
			path.AddLine(p1, p2);
			return path;
		}
	}

	internal partial class HotRegionsList
	{
		internal void AddHotRegion(ChartGraphics graph, GraphicsPath path, bool relative, float[] coordinates, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Add(new System.Collections.Generic.KeyValuePair<object, DataPoint>(path.Clone(), point));
		}

		internal void AddHotRegion(GraphicsPath path, bool relative, ChartGraphics graph, DataPoint point, string seriesName, int pointIndex)
		{
			Regions.Add(new System.Collections.Generic.KeyValuePair<object, DataPoint>(path.Clone(), point));
		}
	}

	internal partial class ChartTypeBase
	{
		protected int _maxIndex = int.MaxValue;
		protected bool _isCurvedWall, _useBorderColor, _areaChart;

		/// <summary>The largest seriesPointIndex in the list.</summary>
		protected int GetMaxDataPointIndex(ArrayList points)
		{
			int max = 0;
			foreach (DataPoint3D point in points)
				max = Math.Max(max, point.seriesPointIndex);
			return max;
		}

		/// <summary>The flat drawing of a 3D area: the segment a point of the list ends, drawn by Draw3DSurface.</summary>
		protected void Paint3D(ChartGraphics graph, ChartArea area, Series series)
		{
			var points = new ArrayList();
			for (int i = 0; i < series.Points.Count; i++)
				points.Add(new DataPoint3D { dataPoint = series.Points[i], seriesPointIndex = i + 1,
					xPosition = area.AxisX.GetPosition(i + 1), yPosition = area.AxisY.GetPosition(series.Points[i].YValues[0]) });
			_maxIndex = int.MaxValue;
			for (int i = 1; i < points.Count; i++)
				using (GraphicsPath path = Draw3DSurface(area, graph, new Matrix3D(), LightStyle.None, (DataPoint3D)points[i - 1], 0f, 0f, points, i, i,
					GetTension(series), DrawingOperationType.DrawElement | DrawingOperationType.CalcElementPath, 0f, 0f, PointF.Empty, PointF.Empty, false)) { }
		}

		/// <summary>The 3D line from the previous point to the point.</summary>
		protected virtual GraphicsPath Draw3DSurface(ChartArea area, ChartGraphics graph, Matrix3D matrix, LightStyle lightStyle, DataPoint3D prevDataPointEx,
			float positionZ, float depth, ArrayList points, int pointIndex, int pointLoopIndex, float tension, DrawingOperationType operationType,
			float topDarkening, float bottomDarkening, PointF thirdPointPosition, PointF fourthPointPosition, bool clippedSegment)
		{
			var point = (DataPoint3D)points[pointIndex];
			return graph.Draw3DLine(area, matrix, lightStyle, SurfaceName.Top, positionZ, depth, point.dataPoint.Color, point.dataPoint.BorderColor,
				point.dataPoint.BorderWidth, point.dataPoint.BorderStyle, prevDataPointEx, point, points, pointIndex, tension, operationType,
				LineSegmentType.Single, false, false, false, false, 0, true);
		}
	}
}
