using Dundas.Charting.WebControl.ChartTypes;

using Dundas.Charting.WebControl;


using System.Drawing;

using System.Drawing.Drawing2D;

using System.Collections;


using System;


namespace ChartCommands
{
	///<summary>
	///Implements a step line chart type.
	/// </summary>
	/// <seealso cref="ChartTypeBase"/>
	internal class LineChartType : ChartTypeBase
	{
		/// <summary>
		/// Initializes a new instance of the LineChartType class.
		/// </summary>
		public LineChartType() {}
	
		/// <summary>
		/// Gets the name of the chart type.
		/// </summary>
		/// <value>The name of the chart type.</value>
		public override string Name 
		{
			get { return StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ"); }
		}
		
		/// <summary>
		/// Returns chart type image.
		/// </summary>
		/// <param name="registry">Chart type service.</param>
		/// <returns>Chart type image.</returns>
		public override Image GetImage(ChartTypeRegistry registry)
		{
			return (Image)registry.ResourceManager.GetObject(this.Name + StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ"));
		}


		/// <summary>
		/// Draws line segment.
		/// </summary>
		/// <param name="graph">Chart graphics.</param>
		/// <param name="common">Common elements.</param>
		/// <param name="point">Data point.</param>
		/// <param name="series">Series to draw.</param>
		/// <param name="points">Data points X and Y scales.</param>
		/// <param name="pointIndex">Current draw point index.</param>
		/// <param name="tension">Line tension.</param>
		protected override void DrawLine
			(
			ChartGraphics graph, 
			CommonElements common,
			DataPoint point, 
			Series series,
			PointF[] points, 
			int pointIndex,
			float tension)
		{
			// The first point has no predecessor, so no segment is drawn for it; each later call
			// draws the step that ends at its point.
			if(pointIndex > 0)
			{
				// Get the points of the segment
				PointF pt1 = points[pointIndex-1];
				// Corner of the step: it takes the current point's X and the previous point's Y,
				// so the first stroke runs horizontally at the previous value and the second runs
				// vertically to the current value. Example: previous (10,40), current (30,20)
				// gives corner (30,40).
				PointF pt2 = new PointF(points[pointIndex].X, points[pointIndex-1].Y);
				PointF pt3 = points[pointIndex];
				
				// Draw line
				graph.DrawLine(
					 point.Color, 
					 point.BorderWidth, 
					 point.BorderStyle, 
					 graph.GetRelativePoint(pt1), 
					 graph.GetRelativePoint(pt2), 
					 series.ShadowColor, 
					 series.ShadowOffset);
				// Both strokes use the current point's color, width and style, so the whole step
				// takes the appearance of the point it ends at.
				graph.DrawLine(
					point.Color, 
					point.BorderWidth, 
					point.BorderStyle, 
					graph.GetRelativePoint(pt2), 
					graph.GetRelativePoint(pt3), 
					series.ShadowColor, 
					series.ShadowOffset);
				
				// MAP Support
				if(common.ProcessModeRegions)
				{
					// Each stroke gets its own hot region. This one covers the corner-to-current
					// stroke and is tied to the current point.
					using(GraphicsPath pathHorz = new GraphicsPath())
					{
						try
						{
							pathHorz.AddLine(pt2, pt3);

							// The pen is two units wider than the border, so the clickable outline
							// is slightly wider than the drawn line.
							using( Pen largePen = new Pen(
									   point.Color, 
									   point.BorderWidth + 2 ) )
							{
								// Widening is skipped when the path cannot be prepared, and the
								// region then keeps the bare line points.
								if( ChartGraphics.FixZeroLengthPath(pathHorz) )
								{
									pathHorz.Widen
										(
										largePen
										);
								}
							}
						}
							//Avoid exception "Insufficient memory to continue the execution of the program" 
						// if path is too complex
						catch(System.Exception)
						{
						}
						// The hot region receives the outline in relative coordinates as a flat
						// array of X,Y pairs, so the array is twice the point count.
						PointF relPoint = PointF.Empty;
						float[] relPoints = new float[pathHorz.PointCount * 2];
						
						PointF[] ppoints = pathHorz.PathPoints;
						for(int ind = 0; ind < pathHorz.PointCount; ind++)
						{
							relPoint = graph.GetRelativePoint(ppoints[ind]);
							relPoints[2*ind] = relPoint.X;
							relPoints[2*ind + 1] = relPoint.Y;
						}

						common.HotRegionsList.AddHotRegion
							(
							graph,
							pathHorz, 
							false,
							relPoints,
							point,
							series.Name,
							pointIndex);
					}

					// This region covers the previous-to-corner stroke and is tied to the previous
					// point and its index, so clicking that part selects the earlier point.
					using(GraphicsPath pathVert = new GraphicsPath())
					{
						try
						{
							pathVert.AddLine(pt1, pt2);

							// Check if path data do contains overlapping points
							if( ChartGraphics.FixZeroLengthPath(pathVert) )
							{
								using( Pen largePen = new Pen(
										   point.Color, 
										   point.BorderWidth + 2 ) )
								{
									pathVert.Widen
										(
										largePen
										);
								}
							}
						}
							//Avoid exception "Insufficient memory to continue the execution of the program" 
							// if path is too complex
						catch(System.Exception)
						{
						}
						PointF relPoint = PointF.Empty;
						float[] relPoints = new float[pathVert.PointCount * 2];
					
						PointF[] ppoints = pathVert.PathPoints;
						for(int ind = 0; ind < pathVert.PointCount; ind++)
						{
							relPoint = graph.GetRelativePoint(ppoints[ind]);
							relPoints[2*ind] = relPoint.X;
							relPoints[2*ind + 1] = relPoint.Y;
						}

						common.HotRegionsList.AddHotRegion
							(
							graph,
							pathVert, 
							false,
							relPoints,
							series.Points[pointIndex-1],
							series.Name,
							pointIndex-1);
					}
				}
			}

		}


		/// <summary>
		/// Draws 3D line segment.
		/// </summary>
		/// <param name="area">Chart area object.</param>
		/// <param name="graph">Chart graphics.</param>
		/// <param name="matrix">3D matrix.</param>
		/// <param name="lightStyle">Lighting style.</param>
		/// <param name="prevDataPointEx">Previos Data point object (including first empty element from previous serie)</param>
		/// <param name="positionZ">Z position.</param>
		/// <param name="depth">Chart depth.</param>
		/// <param name="points">Data points X and Y scales.</param>
		/// <param name="pointIndex">Current point index.</param>
		/// <param name="pointLoopIndex">Current point index including duplicate first point for line/area charts.</param>
		/// <param name="tension">Line tension.</param>
		/// <param name="operationType">If it requests only that we calculate the path.</param>
		/// <param name="topDarkening">How much to darken top surface color, vs side surface.</param>
		/// <param name="bottomDarkening">How much to darken bottom surface color, vs side surface.</param>
		/// <param name="thirdPointPosition">Third adjusting point position.</param>
		/// <param name="fourthPointPosition">Fourth adjusting point position.</param>
		/// <param name="clippedSegment">Segment is clipped.</param>
		/// <returns>Drawing path.</returns>
		protected override GraphicsPath Draw3DSurface
			(
			ChartArea area, 
			ChartGraphics graph, 
			Matrix3D matrix, 
			LightStyle lightStyle,
			DataPoint3D prevDataPointEx,
			float positionZ, 
			float depth,
			ArrayList points,
			int pointIndex,
			int pointLoopIndex,
			float tension,
			DrawingOperationType operationType,
			float topDarkening,
			float bottomDarkening,
			PointF thirdPointPosition, 
			PointF fourthPointPosition,
			bool clippedSegment)
		{
			// Create new graphics path
			GraphicsPath
				graphicsPath = (operationType & DrawingOperationType.CalcElementPath) == DrawingOperationType.CalcElementPath ? 
				new GraphicsPath() :
				null;

			// Recalculate MaxDisplayedIndex
			if (_maxIndex == Int32.MaxValue)
			{
				// The maximum index is computed once on the first call and cached, because
				// Int32.MaxValue marks it as not yet known.
				_maxIndex = GetMaxDataPointIndex(points);
			}
			// Get the points of the segment
			DataPoint3D dataPoint = (DataPoint3D)points[pointIndex];
			// Get previous point
			int ind = pointIndex;
			DataPoint3D prevDataPoint = ChartGraphics3D.GetPrevDataPoint(points, dataPoint.seriesPointIndex - 1, _isCurvedWall ? dataPoint : null, ref ind);

			//
			// Calculate point color
			//

			DataPoint3D point = dataPoint;
			// An empty previous point takes over the styling, so a gap leading into this point is
			// drawn in the empty-point style.
			if (prevDataPointEx.dataPoint.Empty)
			{
				point = prevDataPointEx;
			}
			else if (prevDataPoint.seriesPointIndex > dataPoint.seriesPointIndex)
			{
				// When the found previous point has a higher series index, the segment is drawn in
				// the reverse direction and that point supplies the color.
				point = prevDataPoint;
			}

			// Get line color and style
			Color lineColor = _useBorderColor ? point.dataPoint.BorderColor : point.dataPoint.Color;
			ChartDashStyle lineStyle = point.dataPoint.BorderStyle;
			// An empty point without its own color or style falls back to gray and a solid line,
			// so the segment stays visible.
			if(point.dataPoint.Empty && point.dataPoint.Color == Color.Empty)
			{
				lineColor = Color.Gray;
			}
			if(point.dataPoint.Empty && point.dataPoint.BorderStyle == ChartDashStyle.NotSet)
			{
				lineStyle = ChartDashStyle.Solid;
			}
						
			// Create auxiliary third point
			DataPoint3D thirdPoint = new DataPoint3D();
			// The auxiliary point is the step corner in 3D: it takes the current point's X and keeps
			// the previous point's Y position, and its data point is set before each part is drawn.
			thirdPoint.seriesIndex = dataPoint.seriesIndex;
			thirdPoint.xPosition = dataPoint.xPosition;
			thirdPoint.yPosition = prevDataPoint.yPosition;

			// Check for clipped step
			bool pairedStep = true;
			// Check next data point
			DataPoint3D nextDataPoint;
			// When the next point in the list has the same series index as the previous point, the
			// step is clipped and its two parts are drawn in the opposite order.
			if(pointIndex + 1 < points.Count)
			{
				nextDataPoint = (DataPoint3D)points[pointIndex + 1];
				if(nextDataPoint.seriesPointIndex == prevDataPoint.seriesPointIndex)
				{
					pairedStep = false;
				}
			}
			// Check for clipped last point
			if(_maxIndex != Int32.MaxValue && pointIndex >= _maxIndex)
			{
				pairedStep = false;
			}

			// Draw surface
			GraphicsPath path1, path2;
			if(pairedStep)
			{
				// Draw first part of the paired step
				thirdPoint.dataPoint = dataPoint.dataPoint;
				// Paired order: previous point to corner first, then corner to current point.
				path1 = graph.Draw3DLine(
					area,
					matrix, 
					lightStyle,
					SurfaceName.Top,
					positionZ,
					depth,
					lineColor, 
					point.dataPoint.BorderColor, 
					point.dataPoint.BorderWidth, 
					lineStyle, 
					prevDataPoint, 
					thirdPoint, 
					points, 
					pointIndex, 
					0f, 
					operationType, 
					LineSegmentType.First,
					_areaChart, 
					false, 
					area.ShowMarkers, 
					_isCurvedWall,
					0, 
					true);
				// Clipped-segment state on the graphics object is cleared after every part so it
				// does not carry into the next part.
				graph.clippedSegments = null;
				
				// Draw second part of the paired step
				thirdPoint.dataPoint = prevDataPoint.dataPoint;
				path2 = graph.Draw3DLine(
					area,
					matrix, 
					lightStyle,
					SurfaceName.Top,
					positionZ,
					depth,
					lineColor, 
					point.dataPoint.BorderColor, 
					point.dataPoint.BorderWidth, 
					lineStyle, 
					thirdPoint, 
					dataPoint, 
					points, 
					pointIndex, 
					0f, 
					operationType, 
					LineSegmentType.Last,
					_areaChart, 
					false, 
					area.ShowMarkers, 
					_isCurvedWall,
					0, 
					true);
				graph.clippedSegments = null;
			}
			else
			{
				thirdPoint.dataPoint = prevDataPoint.dataPoint;
				// Unpaired order: corner to current point first, then the step from the previous
				// point to the corner.
				path2 = graph.Draw3DLine(
					area,
					matrix, 
					lightStyle,
					SurfaceName.Top,
					positionZ,
					depth,
					lineColor, 
					point.dataPoint.BorderColor, 
					point.dataPoint.BorderWidth, 
					lineStyle, 
					thirdPoint, 
					dataPoint,
					points, 
					pointIndex, 
					0f, 
					operationType, 
					LineSegmentType.Last,
					_areaChart, 
					false, 
					area.ShowMarkers, 
					_isCurvedWall,
					0, 
					true);		
				graph.clippedSegments = null;

				// Draw step
				thirdPoint.dataPoint = dataPoint.dataPoint;
				path1 = graph.Draw3DLine(
					area,
					matrix, 
					lightStyle,
					SurfaceName.Top,
					positionZ,
					depth,
					lineColor, 
					point.dataPoint.BorderColor, 
					point.dataPoint.BorderWidth, 
					lineStyle, 
					prevDataPoint, 
					thirdPoint, 
					points, 
					pointIndex, 
					0f, 
					operationType, 
					LineSegmentType.First,
					_areaChart, 
					false, 
					area.ShowMarkers, 
					_isCurvedWall,
					0, 
					true);		
				graph.clippedSegments = null;
			}
			if(graphicsPath != null)
			{
				// MAP Support
				if(((ChartElement)area).GetCommon().ProcessModeRegions)
				{
					// Only the part leading from the previous point gets a hot region, and it is
					// tied to the previous point from the extended data.
					if(path1 != null && path1.PointCount > 0)
					{
						((ChartElement)area).GetCommon().HotRegionsList.AddHotRegion(
							path1, 
							false, 
							graph, 
							prevDataPointEx.dataPoint,
							prevDataPointEx.dataPoint.series.Name,
							prevDataPointEx.seriesPointIndex - 1);
					}
				}

				// Add segment to the total path
				if(path2 != null && path2.PointCount > 0)
				{
					// Only the corner-to-current part is added to the returned path.
					graphicsPath.AddPath(path2, true);
				}
			}
			
			// Returns null unless the operation type asks for the element path to be calculated.
			return graphicsPath;
		}

	}
}
