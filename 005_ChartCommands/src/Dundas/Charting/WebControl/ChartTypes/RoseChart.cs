using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl.ChartTypes
{
	/// <summary>
	/// RoseChart class.
	/// </summary>
	internal class RoseChart :
		RadarChart		
	{
		#region Fields

		// Stores connection points of series points
		private PointF[] dataPointPos;

		/// <summary>
		/// Internal name string getter
		/// </summary>
		internal static string RoseChartName
		{
			get
			{
				return "Rose";
			}
		}

		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public RoseChart()
		{
		}
		
		#endregion //Constructors

		#region Public Properties

		/// <summary>
		/// Name getter string
		/// </summary>
		public override string Name
		{
			get
			{
				return RoseChartName;
			}
		}
		#endregion

		#region Drawing methods

		/// <summary>
		/// Return specific path for specific point
		/// </summary>
		/// <param name="graph">Chart graph object</param>
		/// <param name="area">Chart area object</param>
		/// <param name="series">Chart series object</param>
		/// <param name="pointIndex">Point index</param>
		/// <param name="seriesIndex">index of series</param>
		/// <param name="prevSeriesIndex">index of previous series</param>
		/// <returns></returns>
		private GraphicsPath GetPointPath(ChartGraphics graph, ChartArea area, Series series, int pointIndex, int seriesIndex, int prevSeriesIndex)
		{
			return this.GetPointPath(graph, area, series, pointIndex, seriesIndex, prevSeriesIndex, false);
		}

		/// <summary>
		/// Returns point HashCode, which is used to store points in hash
		/// </summary>
		/// <param name="series"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		private int GetPointHash(Series series, int index)
		{
			// The key combines the series name and the point index, so the same index in different
			// series maps to different entries.
			return (series.Name + " " + index.ToString()).GetHashCode();
		}
		
		/// <summary>
		/// Return specific path for specific point
		/// </summary>
		/// <param name="graph">Chart graph object</param>
		/// <param name="area">Chart area object</param>
		/// <param name="series">Chart series object</param>
		/// <param name="pointIndex">Point index</param>
		/// <param name="seriesIndex">index of series</param>
		/// <param name="prevSeriesIndex">index of previous series</param>
		/// <param name="closed">true if path will be closed at end</param>
		/// <returns></returns>
		private GraphicsPath GetPointPath(ChartGraphics graph, ChartArea area, Series series, int pointIndex, int seriesIndex, int prevSeriesIndex, bool closed)
		{
			GraphicsPath path = new GraphicsPath();
			string angleStr = series.GetAttribute("RoseSectorAngle");
			float sectAngle = 0f;
			if(angleStr != string.Empty && angleStr != null)
			{
				try
				{
					// Any parse failure is rethrown as ArgumentOutOfRangeException. The parsed
					// value is not range-checked here, so 360 or more falls through to the
					// full-ellipse branch below.
					sectAngle = int.Parse(angleStr);
				}
				catch(Exception)
				{
					throw(new ArgumentOutOfRangeException("Rose sector value should be integer between 0 and 360."));
				}
			}
			else
			{
				// With no RoseSectorAngle attribute, each sector gets two thirds of an equal share
				// of the circle. For example, 6 points give 360/6 = 60, minus 20, so the sector
				// spans 40 degrees and leaves a gap to its neighbours.
				sectAngle = 360F/(series.Points.Count);
				sectAngle -= sectAngle/3;
			}

			// Position of this series point
			PointF pointPos = this.dataPointPos[pointIndex];

			// Position of point from previous series
			PointF pointPrevPos = this.GetPreviousSeriesPointF(graph, pointIndex, prevSeriesIndex, pointPos);

			int pointHash = this.GetPointHash(series, pointIndex);
			// The first position stored for a series and index is kept. Later calls for the same
			// point do not overwrite it, and stacked series read it as their inner edge.
			if(!this.pointsHash.ContainsKey(pointHash))
			{
				this.pointsHash.Add(pointHash, pointPos);
			}

			// Check if point is so close to center so it's visibility rounded to zero
			PointF center = graph.GetAbsolutePoint(area.circularCenter);
			RectangleF pointRect = this.GetRectangle(pointPos, center);
			// A sector whose radius is under 0.1 pixels is returned as an empty path, so nothing
			// is filled, outlined or registered as a region for it.
			if(pointRect.Height < 0.1 || pointRect.Width < 0.1)
			{
				path.CloseAllFigures() ;
				return path;
			}

			// The start angle is rounded up to whole degrees before the top-origin shift. For
			// example, 8 sectors at point index 3 give ceil(45*3) - 90 = 45.
			int rotateY = (int) (Math.Ceiling(360F/area.CircularSectorsNumber*pointIndex)) - 90; // -90 because we start from top not from right

			if(sectAngle < 360F)
			{
				RectangleF prevRect = this.GetRectangle(pointPrevPos, center);
				if(prevRect.Height != 0 && prevRect.Width != 0)
				{
					// The inner arc is drawn backwards (negative sweep) so that the following
					// outer arc continues the same figure. Together they outline a ring segment
					// between the previous radius and this point's radius.
					path.AddArc(prevRect, rotateY+sectAngle/2, -sectAngle);
				}
				else
				{
					// When the previous radius is zero, a zero-length line at the inner point
					// stands in for the inner arc. The figure then closes into a wedge with its
					// tip at that point.
					path.AddLine(pointPrevPos, pointPrevPos);
				}
				path.AddArc(pointRect, rotateY-sectAngle/2, sectAngle);
				
				if(closed)
				{
					// Explicitly joins the end of the outer arc back to the start of the inner
					// arc. Border drawing asks for this so the outline has no open edge.
					PointF p1 = path.PathPoints[0];
					PointF p2 = path.PathPoints[path.PointCount-1];

					path.AddLine(p1, p2);
				}

			}
			else
			{
				path.AddEllipse(pointRect);
			}
			
			path.CloseAllFigures() ;
			return path ;
		}

		/// <summary>
		/// Returns rectangle with center at 'c' and radius = distance from point 'c' to point 'point'
		/// </summary>
		/// <param name="point">Start point</param>
		/// <param name="c">Center from which radius is calculated</param>
		/// <returns></returns>
		private RectangleF GetRectangle(PointF point, PointF c)
		{
			float dx = point.X - c.X;
			float dy = point.Y - c.Y;
			float r = (float)Math.Sqrt(dx*dx + dy*dy);
			RectangleF rect = new RectangleF(new PointF(c.X-r, c.Y-r), new SizeF(r*2, r*2));
			return rect;
		}
			
		/// <summary>
		/// Returns path for bottom point if point is not in stack. Otherwise - returns point with same index in previous series
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="pointIndex"></param>
		/// <returns></returns>
		private PointF GetPreviousSeriesPointF(ChartGraphics graph, int pointIndex, int seriesIndex, PointF point)
		{
			// Without stacking, with no previous series, or with an index outside the series list,
			// the sector starts at the area's bottom point.
			if(seriesIndex < 0 || common.DataManager.Series.Count <= seriesIndex  || this.Stacked == false)
			{
				return area.GetBottomPoint(graph, pointIndex);
			}
	
			Series oldSeries = common.DataManager.Series[seriesIndex];
			int pointHash = this.GetPointHash(oldSeries, pointIndex);

			// If the previous series has not stored this index, for example because it has fewer
			// points, the sector falls back to the bottom point.
			if(!this.pointsHash.ContainsKey(pointHash))
			{
				return area.GetBottomPoint(graph, pointIndex);
			}

			return (PointF)this.pointsHash[pointHash];
		}

		/// <summary>
		/// Returns Y value of this point with this index in previous series (if exists)
		/// </summary>
		/// <param name="pointIndex"></param>
		/// <returns></returns>
		private double PrevSeriesYValue(int pointIndex)
		{
			// NaN means no earlier series saved a running total for this index. The caller then
			// leaves the Y value unchanged.
			if(pointIndex >= this.savedPoints.Count)
			{
				return double.NaN;
			}
			return (double)this.savedPoints[pointIndex];
		}

		private ArrayList savedPoints = new ArrayList();
		private Hashtable pointsHash = new Hashtable();

		/// <summary>
		/// Process Chart Type
		/// </summary>
		/// <param name="selection">indicating whether the process is performed for selection.</param>
		/// <param name="graph">ChartGraphics object is used for ploting</param>
		/// <param name="common">CommonElements object</param>
		/// <param name="area">ChartArea object that is to be plotted</param>
		/// <param name="seriesToDraw">Name of series to draw</param>
		override protected void ProcessChartType(bool selection, ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw)
		{
			// The running totals and stored positions are rebuilt by each pass. Clearing first
			// keeps one pass's sums from being added again in the next pass.
			this.savedPoints.Clear();
			this.pointsHash.Clear();

			int index = 0;
			int prevIndex = -1;

			//***************************************************************
			//** Draw shadows
			//***************************************************************
			foreach (Series ser in common.DataManager.Series)
			{
				if (ser.ChartArea != area.Name || !ser.IsVisible())
				{
					// The index still advances for skipped series, so it stays equal to the series
					// position in DataManager.Series. GetPreviousSeriesPointF looks series up by
					// this position.
					index++;
					continue;
				}

				// Check if chart type is correct
				if (String.Compare(ser.ChartType ,this.Name, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
				{
					string exceptionString = 
						"Series with chart type \"" +
						ser.ChartType + 
						"\" can not be displayed in the chart area. Only " +
						this.Name + 
						" chart types can be used.";
					throw(new InvalidOperationException(exceptionString));
				}

				// Invoke Paint event of Chart
				if (!selection)
					common.EventsManager.OnBackPaint(ser, new ChartPaintEventArgs(graph, common, area.PlotAreaPosition));

				// Primary Y axis must be used
				if (ser.YAxisType == AxisType.Secondary)
				{
					// Primary Y axis is required for this chart type
					throw(new InvalidOperationException("Chart type " + 
						this.Name + " does not support secondary Y axis."));
				}
							
				// Secondary X axis can not be used
				if (ser.XAxisType == AxisType.Secondary)
				{
					// Secondary X axis is not supported for this chart type
					throw(new InvalidOperationException("Chart type " + 
						this.Name + " does not support secondary X axis."));
				}

				// Axis used to get the Y values
				Axis	YAxis = area.GetAxis( AxisName.Y, AxisType.Primary, ser.YSubAxisName );

				double cacheViewMinimum = YAxis.GetViewMinimum();
				double cacheViewMaximum = YAxis.GetViewMaximum();

				// Calculate position of data points
				dataPointPos = this.GetPointsPosition(graph, area, ser);

				// Shadow drawing
				int count = 0;
				if(ser.ShadowOffset != 0 && !selection)
				{				
					// Shadow mode is switched on only around the shadow fills and switched off
					// again before the next series.
					graph.shadowDrawingMode = true;

					foreach(DataPoint point in ser.Points)
					{			
						DataPointAttributes attributes = point;
						if(ser.Points[count].Empty)
						{
							attributes = ser.Points[count];
						}

						Color color = attributes.Color;
						Color borderColor = attributes.BorderColor;
						int borderWidth = attributes.BorderWidth;
						ChartDashStyle borderStyle = attributes.BorderStyle;
						RadarDrawingStyle style = this.GetDrawingStyle(ser, point);
						
						// Check if point is out of Axis minimum/maximum range
						if (YAxis.GetLogValue(point.YValues[0]) > cacheViewMaximum ||
							YAxis.GetLogValue(point.YValues[0]) < cacheViewMinimum ||
							YAxis.GetLogValue(ser.Points[count].YValues[0]) > cacheViewMaximum ||
							YAxis.GetLogValue(ser.Points[count].YValues[0]) < cacheViewMinimum)
						{
							count++;
							continue;
						}

						if(style == RadarDrawingStyle.Line)
						{
							Color markerColor = attributes.Color;
						
							// Make sure border setting of point is valid
							borderWidth = borderWidth < 1 ? 1 : borderWidth;
							borderStyle = borderStyle == ChartDashStyle.NotSet ? ChartDashStyle.Solid : borderStyle;
						
							// Disable fill for line style
							color = Color.Transparent;				
						}
						else if(style == RadarDrawingStyle.Marker)
						{
							color = Color.Transparent;
						}
						
						// Now draw data point shadow
						if(color != Color.Transparent && color != Color.Empty && ser.ShadowOffset != 0)
						{
							using(GraphicsPath path = this.GetPointPath(graph, area, ser, count, index, prevIndex))
							{
								using(Matrix m = new Matrix())
								{
									// The shadow is the sector path shifted right and down by
									// ShadowOffset pixels and filled with the series shadow color.
									m.Translate(ser.ShadowOffset, ser.ShadowOffset);
									path.Transform(m);
								}
							
								using(SolidBrush brush = new SolidBrush(ser.ShadowColor))
								{
									graph.FillPath(brush, path);
								}
							}
						}
						
						count++;
					}
					graph.shadowDrawingMode = false;
				}
				
				index++;
			}
			
			index = 0;
			prevIndex = -1;

			this.savedPoints.Clear();
			this.pointsHash.Clear();

			foreach(Series ser in common.DataManager.Series)
			{
				if (ser.ChartArea != area.Name || !ser.IsVisible())
				{
					index++;
					continue;
				}

				// Axis used to get the Y values
				var YAxis = area.GetAxis( AxisName.Y, AxisType.Primary, ser.YSubAxisName );

				var cacheViewMinimum = YAxis.GetViewMinimum();
				var cacheViewMaximum = YAxis.GetViewMaximum();

				// Calculate position of data points
				dataPointPos = this.GetPointsPosition(graph, area, ser);
						
				// Draw points
				int count = 0;
				foreach(DataPoint point in ser.Points)
				{		
					//save relative position of data point
					point.positionRel = graph.GetRelativePoint(dataPointPos[count]);

					// The last point wraps to the first point, so its neighbour is index 0.
					int nextPoint = count+1;
					if( nextPoint >= ser.Points.Count)
					{
						nextPoint = 0;
					}

					DataPointAttributes attributes = point;
					// If the neighbouring point is empty, its attributes (the empty-point style)
					// are used for this sector.
					if(ser.Points[nextPoint].Empty)
					{
						attributes = ser.Points[nextPoint];
					}

					Color color = attributes.Color;
					Color borderColor = attributes.BorderColor;
					int borderWidth = attributes.BorderWidth;
					ChartDashStyle borderStyle = attributes.BorderStyle;
					RadarDrawingStyle style = this.GetDrawingStyle(ser, point);
					
					// Check if point is out of Axis minimum/maximum range
					if (YAxis.GetLogValue(point.YValues[0]) > cacheViewMaximum ||
						YAxis.GetLogValue(point.YValues[0]) < cacheViewMinimum ||
						YAxis.GetLogValue(ser.Points[nextPoint].YValues[0]) > cacheViewMaximum ||
						YAxis.GetLogValue(ser.Points[nextPoint].YValues[0]) < cacheViewMinimum)
					{
						count++;
						continue;
					}

					if(style == RadarDrawingStyle.Line)
					{
						// Make sure border setting of point is valid
						borderColor = attributes.Color;
						borderWidth = borderWidth < 1 ? 1 : borderWidth;
						borderStyle = borderStyle == ChartDashStyle.NotSet ? ChartDashStyle.Solid : borderStyle;
						
						// Disable fill for line style
						color = Color.Transparent;				
					}
					else if(style == RadarDrawingStyle.Marker)
					{
						color = Color.Transparent;
					}
						
					// Now draw data point
					GraphicsPath common_path = new GraphicsPath();

					// For the last point of a non-area style when no closed figure is required,
					// only a hot region is added. The break then leaves the loop, so this point is
					// not painted.
					if(nextPoint == 0 && !this.RequireClosedFigure() && style != RadarDrawingStyle.Area)
					{
						if(common.ProcessModeRegions == true)
						{
							common_path.Dispose();
							common_path = this.GetPointPath(graph, area, ser, count, index, prevIndex);

							//Insert hot regions
							int regionIndex = common.HotRegionsList.FindInsertIndex();
							common.HotRegionsList.AddHotRegion(
								regionIndex, 
								common_path, 
								false,
								graph,
								point, 
								ser.Name, 
								count);
						}
						break;
					}
						
					// Tracks whether the fill outline is already in the region path, so the border
					// outline is not added a second time.
					bool commonPathDataFilled = false;
					if(color != Color.Transparent && color != Color.Empty)
					{
						GraphicsPath path = this.GetPointPath(graph, area, ser, count, index, prevIndex);
						if(common.ProcessModePaint)
						{
							Brush brush = 
								graph.CreateBrush(
									path.GetBounds() ,
									color,
									attributes.BackHatchStyle,
									attributes.BackImage,
									attributes.BackImageMode,
									attributes.BackImageTranspColor,
									attributes.BackImageAlign,
									attributes.BackGradientType,
									attributes.BackGradientEndColor);
							using(brush)
							{
								RectangleF pos = area.Position.ToRectangleF();
								common.AnimationManager.InitSimpleAnimation2D(point, DataPointAnimationElement.Point, graph, 
									new PointF(pos.X+pos.Width/2, pos.Y+pos.Height/2));
								graph.StartHotRegion(point);
								graph.StartAnimation();
								graph.FillPath(brush ,  path);
								graph.StopAnimation();
								graph.EndHotRegion();
							}
						}
						if(common.ProcessModeRegions == true)
						{
							if(path.PointCount > 0)
							{
								common_path.AddPath(path, false);
								commonPathDataFilled = true;
							}
						}
						path.Dispose();
						path = null;
					}

					if(borderColor != Color.Empty && borderWidth > 0 && borderStyle != ChartDashStyle.NotSet)
					{
						GraphicsPath path = this.GetPointPath(graph, area, ser, count, index, prevIndex, true);
						if(common.ProcessModePaint)
						{
							RectangleF pos = area.Position.ToRectangleF();
							common.AnimationManager.InitSimpleAnimation2D(point, DataPointAnimationElement.Point, graph, 
								new PointF(pos.X+pos.Width/2, pos.Y+pos.Height/2));
							graph.StartHotRegion(point);
							graph.StartAnimation();
							Pen borderPen = new Pen(Color.Black);
							using(borderPen)
							{
								borderPen.Color		= borderColor;
								borderPen.Width		= borderWidth;
								// Inset keeps the pen inside the sector outline, so wide borders
								// do not spread over neighbouring sectors.
								borderPen.Alignment = PenAlignment.Inset;
								borderPen.DashStyle = graph.GetPenStyle(borderStyle);
								graph.DrawPath(borderPen, path);
							}
							graph.StopAnimation();
							graph.EndHotRegion();
						}
						if(common.ProcessModeRegions == true)
						{
							if(!commonPathDataFilled)
							{
								if(path.PointCount > 0)
								{
									common_path.AddPath(path, false);
								}
							}
						}
						path.Dispose();
						path = null;
					}	
						
					if(common.ProcessModeRegions == true)
					{
						int regionIndex = common.HotRegionsList.FindInsertIndex();
						
						common.HotRegionsList.AddHotRegion(
							regionIndex, 
							common_path, 
							false,
							graph,
							point, 
							ser.Name, 
							count);
					}
					count++;
					common_path.Dispose();
					common_path = null;
				}
				// prevIndex is updated only after a series in this area has been drawn. Stacking
				// therefore uses the last visible series of this area, not the series just before
				// it in the list.
				prevIndex = index;
				index++;
			}

			//***************************************************************
			//** Draw Markers
			//***************************************************************
			prevIndex = -1;
			index = 0;

			// Only the totals are cleared here. The markers pass recomputes positions and does not
			// read pointsHash.
			this.savedPoints.Clear();

			foreach (Series ser in common.DataManager.Series)
			{
				if (ser.ChartArea != area.Name || !ser.IsVisible())
				{
					index++;
					continue;
				}

				// Axis used to get the Y values
				var YAxis = area.GetAxis( AxisName.Y, AxisType.Primary, ser.YSubAxisName );
				var cacheViewMinimum = YAxis.GetViewMinimum();
				var cacheViewMaximum = YAxis.GetViewMaximum();

				// Calculate position of data points
				dataPointPos = this.GetPointsPosition(graph, area, ser);
											
				int markerStepCounter = 0;
				int count = 0;
				//
				// Draw point's markers
				//
				foreach(DataPoint point in ser.Points)
				{
					Color colorMarker	= point.MarkerColor;
					MarkerStyle markerStyle  = point.MarkerStyle;
					RadarDrawingStyle style = this.GetDrawingStyle(ser, point);
					
					
					// Check if point is out of Axis minimum/maximum range
					if (YAxis.GetLogValue(point.YValues[0]) > cacheViewMaximum ||
						YAxis.GetLogValue(point.YValues[0]) < cacheViewMinimum )
					{
						count++;
						continue;
					}

					if(style == RadarDrawingStyle.Marker && colorMarker.IsEmpty)
					{
						colorMarker = point.Color;
					}

					// Get the marker size
					SizeF markerSize = this.GetMarkerSize(graph, common, area, point, point.MarkerSize, point.MarkerImage);

					// Draw marker
					if(common.ProcessModePaint)
					{
						if(markerStyle != MarkerStyle.None || point.MarkerImage.Length > 0)
						{

							if(colorMarker.IsEmpty)
								colorMarker = point.Color;

							// A marker is drawn only when the step counter is zero, and the
							// counter advances only for points that have a marker. For example,
							// MarkerStep 3 draws markers on the 1st, 4th, 7th... such points.
							if(markerStepCounter == 0)
							{
								RectangleF pos = area.Position.ToRectangleF();
								common.AnimationManager.InitSimpleAnimation2D(point, DataPointAnimationElement.Marker, graph, 
									new PointF(pos.X+pos.Width/2, pos.Y+pos.Height/2));
								graph.StartHotRegion(point);
								graph.StartAnimation();
								graph.DrawMarkerAbs(this.dataPointPos[count],
									markerStyle, 
									(int)markerSize.Height,
									colorMarker,
									point.MarkerBorderColor,
									point.MarkerBorderWidth, 
									point.MarkerImage,
									point.MarkerImageTranspColor,
									(point.series != null) ? point.series.ShadowOffset : 0, 
									(point.series != null) ? point.series.ShadowColor : Color.Empty, 
									new RectangleF(this.dataPointPos[count].X, this.dataPointPos[count].Y, markerSize.Width, markerSize.Height),
									false
									);
								graph.StopAnimation();
								graph.EndHotRegion();
							}
	
							markerStepCounter++;

							// Reset the marker step counter
							if(ser.MarkerStep == markerStepCounter)
							{
								markerStepCounter = 0;
							}
						}
						
						// Draw series point label
						RectangleF pos1 = area.Position.ToRectangleF();
						common.AnimationManager.InitSimpleAnimation2D(point, DataPointAnimationElement.Label, graph, 
							new PointF(pos1.X+pos1.Width/2, pos1.Y+pos1.Height/2));
						graph.StartAnimation();
						this.DrawLabels(area, graph, common, this.dataPointPos[count], (int)markerSize.Height, point, ser, count);
						graph.StopAnimation();
						
					}

					if(common.ProcessModeRegions == true)
					{
						SizeF realSize = graph.GetRelativeSize( markerSize );
						PointF point1 = graph.GetRelativePoint(this.dataPointPos[count]);

						int regionIndex = common.HotRegionsList.FindInsertIndex();
						
						// Circle markers get a round hot region with radius equal to half the
						// marker width in relative units. Other marker styles get a rectangle
						// centred on the point.
						if(point.MarkerStyle == MarkerStyle.Circle )
						{
							float[] parameters = new float[3];
							parameters[0] = point1.X;
							parameters[1] = point1.Y;
							parameters[2] = realSize.Width / 2f;
							common.HotRegionsList.AddHotRegion(regionIndex, graph, parameters[0], parameters[1], parameters[2], point, ser.Name, count );
						}
						else
						{
							common.HotRegionsList.AddHotRegion(regionIndex, graph, new RectangleF(point1.X-realSize.Width/2f,
								point1.Y-realSize.Height/2f,
								realSize.Width,
								realSize.Height), point, ser.Name, count );
						}
					}
					count++;
				}
			
				if (!selection) 
					common.EventsManager.OnPaint(ser, new ChartPaintEventArgs(graph, common, area.PlotAreaPosition));

				prevIndex = index;
				index++;
			}
		}
#endregion

		#region Misc methods

		/// <summary>
		/// Return middle point between two other points
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		private PointF GetMiddlePoint(PointF p1, PointF p2)
		{
			PointF point = PointF.Empty;

			point.X = (p1.X + p2.X ) /2;
			point.Y = (p1.Y + p2.Y ) /2;

			return point;
		}

		/// <summary>
		/// True if primitive figure is stacked
		/// </summary>
		public override bool Stacked
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns points positions
		/// </summary>
		/// <param name="graph">Chart graph object</param>
		/// <param name="area">Chart area object</param>
		/// <param name="series">Chart series object</param>
		/// <returns>Points positions</returns>
		protected override PointF[] GetPointsPosition(ChartGraphics graph, ChartArea area, Series series)
		{
			// The array has one more slot than there are points, and the loop never fills that
			// extra slot.
			PointF[] points = new PointF[series.Points.Count + 1] ;
			int count = 0;
			foreach(DataPoint point in series.Points)
			{
				double yValue = this.GetYValue(common, area, series, point, count, 0);
				double prev = double.NaN;

				// In stacked mode each point adds the running total from earlier series at the
				// same index, then stores the new total for the next series.
				if(this.Stacked)
				{	
					prev = this.PrevSeriesYValue(count);
					if(!double.IsNaN(prev))
					{
						yValue += prev;
					}
					
					if(this.savedPoints.Count > count)
					{
						this.savedPoints[count] = yValue;
					}
					else
					{
						this.savedPoints.Add(yValue);
					}
				}
				
				double yPos = area.AxisY.GetPosition(yValue);
				double xPos = area.circularCenter.X;
				// This places the point straight above the centre at the axis position of the
				// value. The rotation below then turns it clockwise by the sector angle, because
				// GDI+ has Y pointing down.
				points[count] = graph.GetAbsolutePoint(new PointF((float)xPos, (float)yPos));
				// For example, 8 sectors place point 2 at 90 degrees. This angle is not rounded,
				// whereas GetPointPath rounds its sector start angle up.
				float angle = 360F/area.CircularSectorsNumber*(count);
				
				Matrix m = new Matrix();
				using(m)
				{
					// Calculate and apply rotation matrix
					m.RotateAt(angle, graph.GetAbsolutePoint(area.circularCenter));
					PointF[] p = new PointF[1];
					p[0] = points[count]; // point we want to rotate
					m.TransformPoints(p);
					points[count] = p[0];
				}
				
				count++;
			}
			return points;
		}

		/// <summary>
		/// Returns point's or series drawing style
		/// </summary>
		/// <param name="point"></param>
		/// <param name="ser"></param>
		/// <returns></returns>
		protected override RadarDrawingStyle GetDrawingStyle(Series ser, DataPoint point)
		{
			RadarDrawingStyle style = RadarDrawingStyle.Area;
			// A point's attribute takes precedence over the series attribute, and the comparison
			// ignores case. Marker is never returned, so the Marker branches elsewhere apply only
			// to styles this method does not produce.
			if(point.IsAttributeSet("RoseDrawingStyle") || ser.IsAttributeSet("RoseDrawingStyle"))
			{
				// PATTERN:   Style from point attribute
				// DEFAULT:   Style from series attribute
				string styleStr = point.IsAttributeSet("RoseDrawingStyle") ? point["RoseDrawingStyle"].ToUpper() : ser["RoseDrawingStyle"].ToUpper();
				if(styleStr == "AREA")
				{
					style = RadarDrawingStyle.Area;
				}
				else if(styleStr == "LINE")
				{
					style = RadarDrawingStyle.Line;
				}
				else
				{
					// Any value other than AREA or LINE stops drawing with an exception.
					throw(new InvalidOperationException("Invalid value \"" + styleStr + "\" for custom attribute RadarDrawingStyle."));
				}

			}
			return style;
		}

		/// <summary>
		/// Add all marker positions to list
		/// </summary>
		/// <param name="common"></param>
		/// <param name="area"></param>
		/// <param name="series"></param>
		/// <param name="list"></param>
		public override void AddSmartLabelMarkerPositions(CommonElements common, ChartArea area, Series series, ArrayList list ) 
		{
			int markerStepCounter = 0;

			foreach(DataPoint point in series.Points)
			{
				Color colorMarker		= point.MarkerColor;
				MarkerStyle markerStyle			= point.MarkerStyle;
				RadarDrawingStyle style = this.GetDrawingStyle(series, point);
				
				if(style == RadarDrawingStyle.Marker)
				{
					colorMarker = point.Color;
				}

				SizeF markerSize = this.GetMarkerSize(common.graph, common, area, point, point.MarkerSize, point.MarkerImage);

				if(markerStyle != MarkerStyle.None || point.MarkerImage.Length > 0)
				{

					if(colorMarker.IsEmpty)
						colorMarker = point.Color;

					if(markerStepCounter == 0)
					{
						
						// The positions are the relative positions saved for each point of this
						// series when it was drawn.
						PointF p1 = point.positionRel;
						markerSize = common.graph.GetRelativeSize(markerSize);
						RectangleF rect = new RectangleF(p1.X-markerSize.Width/2,
							p1.Y-markerSize.Height/2,
							markerSize.Width,
							markerSize.Height);
						list.Add(rect);
					}

					markerStepCounter++;


					// Reset the marker step counter
					if(series.MarkerStep == markerStepCounter)
					{
						markerStepCounter = 0;
					}
				}
			}
		}
		#endregion

	}

	/// <summary>
	/// StackedRoseChart class.
	/// </summary>
	internal class StackedRoseChart : 
		RoseChart		
	{
		#region Public Properties

		/// <summary>
		/// Internal name string getter
		/// </summary>
		internal static new string RoseChartName
		{
			get
			{
				// This hides the base name so that Name returns "StackedRose" for this type.
				return "StackedRose";
			}
		}

		/// <summary>
		/// True if primitive figure is stacked
		/// </summary>
		public override bool Stacked
		{
			get
			{
				// Turning stacking on makes GetPointsPosition accumulate totals and
				// GetPreviousSeriesPointF start each sector at the previous series' position.
				return true;
			}
		}

		/// <summary>
		/// Name getter string
		/// </summary>
		public override string Name
		{
			get
			{
				return RoseChartName;
			}
		}
		#endregion
	}
	
}
