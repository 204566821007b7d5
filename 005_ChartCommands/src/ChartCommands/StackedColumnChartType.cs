/*
 * Draws stacked column charts for a plug-in chart-type interface, and its fixed capability
 * properties tell the host engine to stack series, require axes, use one Y value per point and
 * start columns from the axis crossing. Paint clips to the plot area and calls ProcessChartType
 * three times: a shadow pass, a column pass and a label pass. ProcessChartType groups the visible
 * series of this type in the area by their stack-group attribute. It then either hands the work to
 * Draw3D or walks each point index, stacking series within each group on separate positive and
 * negative running sums and placing the groups side by side. GetYValue supplies the values, and in
 * 3D it stacks through the shared fields positiveStackSum, negativeStackSum, isPainting and
 * currentSeriesName, so its calls must come in order. Empty points are interpolated by
 * GetEmptyPointValue, and PaintDataPointLabel and Paint3DPointLabel draw the value labels.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Web;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// Stateful renderer: the fields below are rewritten during each paint, so one instance should
	/// paint only one chart area at a time.
	/// </summary>
	internal class StackedColumnChartType : Dundas.Charting.WebControl.ChartTypes.IChartType
	{
		/// <summary>
		/// Returns a decoded identifier. Every series filter in this class compares
		/// Series.ChartType against it case-insensitively, so changing it changes which series are
		/// drawn.
		/// </summary>
		public virtual string Name
		{
			get
			{
				return StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒬᓘᓕᓞᓖᓗ");
			}
		}

		public virtual System.Drawing.Image GetImage( Dundas.Charting.WebControl.ChartTypes.ChartTypeRegistry registry )
		{
			// The resource key is Name followed by a decoded suffix; the cast fails if the
			// resource is not an Image, and a missing resource gives null.
			return (System.Drawing.Image) registry.ResourceManager.GetObject( Name + StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ") );
		}

		/// <summary>
		/// Stacked and SupportStackedGroups both return true, which is why series may be split into
		/// separate stacks by the attribute GetStackGroup reads.
		/// </summary>
		public virtual bool Stacked
		{
			get
			{
				return true;
			}
		}

		public virtual bool SupportStackedGroups
		{
			get
			{
				return true;
			}
		}

		public bool StackSign
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Unlike most members here, StackSign and CircularChartArea are not virtual, so a subclass
		/// cannot change them.
		/// </summary>
		public virtual bool RequireAxes
		{
			get
			{
				return true;
			}
		}

		public virtual bool SecondYScale
		{
			get
			{
				return false;
			}
		}

		public bool CircularChartArea
		{
			get
			{
				return false;
			}
		}

		public virtual bool SupportLogarithmicAxes
		{
			get
			{
				return true;
			}
		}

		public virtual bool SwitchValueAxes
		{
			get
			{
				return false;
			}
		}

		public bool SideBySideSeries
		{
			get
			{
				return false;
			}
		}

		public virtual bool DataPointsInLegend
		{
			get
			{
				return false;
			}
		}

		public virtual bool ExtraYValuesConnectedToYAxis
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Values are stacked as absolute numbers; GetYValue never rescales them to percentages.
		/// </summary>
		public virtual bool HundredPercent
		{
			get
			{
				return false;
			}
		}

		public virtual bool HundredPercentSupportNegative
		{
			get
			{
				return false;
			}
		}

		public virtual bool ApplyPaletteColorsToPoints
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Every series gets a rectangle legend image, whatever its settings.
		/// </summary>
		public virtual LegendImageStyle GetLegendImageStyle( Series series )
		{
			return LegendImageStyle.Rectangle;
		}

		/// <summary>
		/// One Y value per point, matching GetYValue, which only reads YValues[0] when summing
		/// stacks.
		/// </summary>
		public virtual int YValuesPerPoint
		{
			get
			{
				return 1;
			}
		}

		public virtual bool ZeroCrossing
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// When true, a label showing the value with no LabelFormat is rounded to two decimals
		/// before formatting, in both the 2D and the 3D label paths.
		/// </summary>
		protected bool roundLabelValues;

		/// <summary>
		/// Set by Paint; while true, the 3D summing in GetYValue only adds series whose stack group
		/// equals currentSeriesName, so separate groups do not pile onto each other.
		/// </summary>
		internal bool isPainting;

		/// <summary>
		/// Distinct stack-group values of the series being drawn, in the order they first appear,
		/// rebuilt on every ProcessChartType call; its count divides the column width and sets each
		/// group's horizontal offset.
		/// </summary>
		internal System.Collections.ArrayList seriesNames;

		/// <summary>
		/// Top of the positive part of the stack below the current series, left by the last 3D
		/// summing call in GetYValue; NaN means no positive series lay below it.
		/// </summary>
		protected double positiveStackSum = double.NaN;

		/// <summary>
		/// Same as positiveStackSum for values below zero.
		/// </summary>
		protected double negativeStackSum = double.NaN;

		/// <summary>
		/// Stack group being drawn now, set per group in the 2D loop and per bar in Draw3D, and
		/// read by GetYValue's 3D summing.
		/// </summary>
		internal string currentSeriesName = string.Empty;

		/// <summary>
		/// Entry point for painting one chart area. seriesToDraw is used only on the 3D path.
		/// </summary>
		public virtual void Paint( ChartGraphics graph, CommonElements common, ChartArea area, Series seriesToDraw )
		{
			this.isPainting = true;

			// The plot area in pixels is widened outward to whole pixels. Right and bottom are
			// taken before X and Y move, because moving X would shift Right; e.g. X 10.4 and Right
			// 200.2 give X 10 and Width 201 - 10 = 191.
			System.Drawing.RectangleF outer = graph.GetAbsoluteRectangle( area.PlotAreaPosition.ToRectangleF() );
			float right = (float) System.Math.Ceiling( (double) outer.Right );
			float bottom = (float) System.Math.Ceiling( (double) outer.Bottom );

			outer.X = (float) System.Math.Floor( (double) outer.X );
			outer.Width = right - outer.X;

			outer.Y = (float) System.Math.Floor( (double) outer.Y );
			outer.Height = bottom - outer.Y;

			graph.SetClip( outer );

			// Pass order gives the layering: shadows (shadow=true) first, then columns, then
			// labels (textShadow=true) on top. direct is false in all three, so Pre/PostPaint
			// events fire.
			this.ProcessChartType( false, graph, common, area, true, false, seriesToDraw );
			this.ProcessChartType( false, graph, common, area, false, false, seriesToDraw );
			this.ProcessChartType( false, graph, common, area, false, true, seriesToDraw );

			graph.ResetClip();
		}

		/// <summary>
		/// direct suppresses the Pre/PostPaint events and, in 3D, the label drawing; shadow selects
		/// the shadow pass and textShadow the label pass, and at most one of the two should be
		/// true.
		/// </summary>
		private void ProcessChartType( bool direct, ChartGraphics graph, CommonElements common, ChartArea area, bool shadow, bool textShadow, Series seriesToDraw )
		{
			bool diffAxes = false;
			AxisType yAxis = AxisType.Primary;
			AxisType xAxis = AxisType.Primary;
			string xSubAxis = string.Empty;
			string ySubAxis = string.Empty;

			int i;

			// Detects whether the matching series use more than one axis combination. The
			// reference axes come from the series at index 0 when it matches; otherwise they stay
			// at Primary with empty sub-axis names.
			for ( i = 0 ; i < common.DataManager.Series.Count ; i ++ )
			{
				Series ser = common.DataManager.Series[ i ];
				if ( string.Compare( ser.ChartType, this.Name, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.ChartArea == area.Name && ser.IsVisible() )
				{
					if ( i == 0 )
					{
						yAxis = ser.YAxisType;
						xAxis = ser.XAxisType;
						xSubAxis = ser.XSubAxisName;
						ySubAxis = ser.YSubAxisName;
					}
					else if ( yAxis != ser.YAxisType || xAxis != ser.XAxisType || xSubAxis != ser.XSubAxisName || ySubAxis != ser.YSubAxisName )
					{
						diffAxes = true;
						break;
					}
				}
			}

			// When axes differ, each series' group value gets its axis pair added in front, so
			// series on different axes never fall into the same stack and get separate columns.
			if ( diffAxes )
			{
				for ( i = 0 ; i < common.DataManager.Series.Count ; i ++ )
				{
					Series ser = common.DataManager.Series[ i ];
					if ( string.Compare( ser.ChartType, this.Name, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.ChartArea == area.Name && ser.IsVisible() )
					{
						string location = GetStackGroup( ser );
						// The prefix holds the axis pair, followed by the separator that the
						// restore step searches for, and then the group value read above.
						location = StringDecoder.Decode("ᓈᓁᓈ") + ser.XAxisType.ToString() + ser.XSubAxisName + StringDecoder.Decode("ᓈᓂᓈ") + ser.YAxisType.ToString() + ser.YSubAxisName + StringDecoder.Decode("ᓈᓈ") + location;
						// Writes the combined value back into the same series attribute
						// GetStackGroup reads. RestoreStackGroups must undo it before returning,
						// on both the 3D and the 2D path, or user data stays altered.
						ser[StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")] = location;
					}
				}
			}

			// E.g. series with groups "", "A", "", "B" give ["", "A", "B"], three side-by-side
			// columns per X position.
			this.seriesNames = new System.Collections.ArrayList();
			foreach ( Series ser in common.DataManager.Series )
			{
				if ( string.Compare( ser.ChartType, this.Name, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.ChartArea == area.Name && ser.IsVisible() )
				{
					string yAxisName = GetStackGroup( ser );
					if ( !this.seriesNames.Contains( yAxisName ) )
					{
						this.seriesNames.Add( yAxisName );
					}
				}
			}

			// In 3D the stacking is done inside Draw3D, and the shadow pass draws nothing.
			// The axis-prefixed group attributes are put back before returning.
			if ( area.Area3DStyle.Enable3D )
			{
				if ( ! shadow )
				{
					// textShadow arrives as Draw3D's shadow argument, so the label pass returns at
					// once there (direct is false); in 3D only the column pass draws, and Draw3D
					// draws its labels itself.
					Draw3D( direct, graph, common, area, textShadow, seriesToDraw );
				}

				if ( diffAxes )
				{
					RestoreStackGroups( common, area );
				}
				return;
			}

			// maxNumberOfPoints is the point count over all series plotted for this chart type;
			// xValueProcessing is true for indexed series, where the point's position replaces its
			// X value.
			string[] plotablePoints = (string[]) ( (ChartAreaAxes) area ).GetSeriesPlotablePointsForAxes( this.Name ).ToArray( typeof( string ) );
			int maxNumberOfPoints = common.DataManager.GetNumberOfPoints( plotablePoints );
			bool xValueProcessing = area.IndexedSeries( plotablePoints );

			// Draw all series
			for ( int point = 0 ; point < maxNumberOfPoints ; point ++ )
			{
				// Nesting order matters: for each point index, each stack group builds its own
				// column, and within a group series stack in collection order. The counter and
				// both running sums restart for every group at every point.
				for ( int j = 0 ; j < this.seriesNames.Count ; j ++ )
				{
					this.currentSeriesName = (string) this.seriesNames[ j ];
					int notEmptyPointIndex = 0;
					double negRunningSum = 0.0, posRunningSum = 0.0;
					foreach ( Series ser in common.DataManager.Series )
					{
						// The point-count check skips series shorter than the current index
						// instead of failing.
						if ( string.Compare( ser.ChartType, this.Name, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.ChartArea == area.Name && ser.IsVisible() && point < ser.Points.Count )
						{
							string assignedMesUnit = GetStackGroup( ser );
							if ( assignedMesUnit != this.currentSeriesName )
							{
								continue;
							}
							DataPoint currentDataPoint = ser.Points[ point ];
							// NaN marks the point as not placed; it stays that way if the
							// rectangle cannot be built below.
							currentDataPoint.m_position = new System.Drawing.PointF( float.NaN, float.NaN );

							Axis yAxisValue = area.GetAxis( AxisName.Y, ser.YAxisType, ser.YSubAxisName );
							Axis xAxisValue = area.GetAxis( AxisName.X, ser.XAxisType, ser.XSubAxisName );


							// Get X value process number
							bool dateOrTimeProcess = false;
							// Interval between X values used to size columns; it stays 1 for
							// indexed series. A single date/time point has no neighbour, so the
							// axis interval is used, with millisecond intervals floored at 1.
							double xValueProNumber = 1.0;

							if ( ! xValueProcessing )
							{
								if ( ser.Points.Count == 1 && ( ser.XValueType == ChartValueTypes.Date ||
									ser.XValueType == ChartValueTypes.DateTime || ser.XValueType == ChartValueTypes.Time ) )
								{
									System.Collections.ArrayList chartTypesList = ( ( ChartAreaAxes )area ).GetSeriesPlotablePointsForAxes( this.Name );
									area.GetPointsInterval( chartTypesList, xAxisValue.Logarithmic, xAxisValue.logarithmBase, true, out dateOrTimeProcess );

									if ( ! double.IsNaN( xAxisValue.m_internalAxis.Interval ) && xAxisValue.m_internalAxis.IntervalType != DateTimeIntervalType.NotSet )
									{
										xValueProNumber = xAxisValue.CalcInterval( xAxisValue.m_scaleMinimum, xAxisValue.m_internalAxis.Interval, xAxisValue.m_internalAxis.IntervalType );
										if ( xAxisValue.m_internalAxis.IntervalType == DateTimeIntervalType.Milliseconds && xValueProNumber < 1.0 )
										{
											xValueProNumber = 1.0;
										}
									}
									else
									{
										xValueProNumber = xAxisValue.CalcInterval( xAxisValue.m_scaleMinimum, xAxisValue.Interval, xAxisValue.IntervalType );
									}
								}
								else
								{
									xValueProNumber = ( ( ChartAreaAxes )area ).GetPointsInterval( xAxisValue.Logarithmic, xAxisValue.logarithmBase );
								}
							}

							// Find width of the draw object
							double width = ser.GetPointWidth( graph, xAxisValue, xValueProNumber, 0.8 );

							width /= this.seriesNames.Count;

							if ( ! direct )
							{
								// Fires once per series per point per pass, so three times per
								// point in 2D.
								common.DataManager.InvokePrePaint( ser, new ChartPaintEventArgs( graph, common, area.PlotAreaPosition) );
							}

							// Find top value
							double yTop = this.GetYValue( common, area, ser, currentDataPoint, point, 0 );
							if ( notEmptyPointIndex != 0 )
							{
								if ( yTop >= 0 )
								{
									yTop += posRunningSum;
								}
								else
								{
									yTop += negRunningSum;
								}
							}


							// With the callback manager enabled, the label pass skips the clamping
							// below and starts the first segment at 0 instead of the axis
							// crossing.
							bool hotRegion = false;
							if (common != null && common.Chart.CallbackManager.Core().IsEnabled())
							{
								hotRegion = true;
							}

							// Find top and bottom positions on the graph
							double yPositionV = yTop;
							yTop = yAxisValue.GetLogValue( yTop );
							if ( ! hotRegion || !textShadow )
							{
								if ( yTop > yAxisValue.ViewMaximum )
								{
									yTop = yAxisValue.ViewMaximum;
								}
								if ( yTop < yAxisValue.ViewMinimum )
								{
									yTop = yAxisValue.ViewMinimum;
								}

							}
							// The first non-empty series starts at the axis crossing; later ones
							// start at the running sum of their own sign. In the 3, -2, 4 example
							// the bottoms are crossing, 0 (no negative yet) and 3.
							double yTopGraph = yAxisValue.GetLinearPosition( yTop );
							double yBottom = 0.0;
							if ( notEmptyPointIndex == 0 )
							{
								if ( hotRegion && textShadow != false )
								{
									yBottom = 0.0;
								}
								else
								{
									yBottom = yAxisValue.Crossing;
								}
							}
							else
							{
								if (GetYValue(common, area, ser, currentDataPoint, point, 0) >= 0)
								{
									yBottom = posRunningSum;
								}
								else
								{
									yBottom = negRunningSum;
								}
							}
							double yBottomGraph = yAxisValue.GetPosition( yBottom );


							// Calculate x position if point drawing object
							double xValue = currentDataPoint.XValue;
							// Indexed series are placed at 1, 2, 3... by position, not by their X
							// values.
							if ( xValueProcessing )
							{
								xValue = point + 1;
							}

							double xValueGraph = xAxisValue.GetPosition(xValue);

							// Moves the column to its group's slot. E.g. 3 groups of width 4 at
							// centre 50: 50 - 6 + 2 + j*4 gives 46, 50 and 54.
							if ( this.seriesNames.Count > 1 )
							{
								xValueGraph = xValueGraph - width * this.seriesNames.Count / 2 + width / 2 + j * width;
							}

							xValue = xAxisValue.GetLogValue( xValue );

							// Calculate rectangle
							RectangleF rect = RectangleF.Empty;
							// Orders the edges so the height is never negative whichever end is
							// higher. If building the rectangle throws, the point still counts as
							// stacked but is not drawn, and the running sums are not updated.
							try
							{
								rect.X = (float) ( xValueGraph - width / 2 );
								rect.Width = (float) width;
								if ( yBottomGraph < yTopGraph )
								{
									rect.Y = (float) yBottomGraph;
									rect.Height = (float) yTopGraph - rect.Y;
								}
								else
								{
									rect.Y = (float) yTopGraph;
									rect.Height = (float) yBottomGraph - rect.Y;
								}
							}
							catch ( System.Exception )
							{
								notEmptyPointIndex ++;
								continue;
							}

							// Set position
							currentDataPoint.m_position = new System.Drawing.PointF( (float) xValueGraph, rect.Top );

							// Draw element
							if ( common.ProcessModePaint )
							{
								// Despite its name, pointInGraph becomes true when the point lies
								// outside the view, and true means nothing is drawn: X outside the
								// view, or both ends above the maximum or both below the minimum.
								bool pointInGraph = false;

								if ( xValue < xAxisValue.ViewMinimum || xValue > xAxisValue.ViewMaximum )
								{
									pointInGraph = true;
								}

								if (	( yTop < yAxisValue.ViewMinimum && yBottom < yAxisValue.ViewMinimum ) ||
									( yTop > yAxisValue.ViewMaximum && yBottom > yAxisValue.ViewMaximum ) )
								{
									pointInGraph = true;
								}


								if ( ! pointInGraph )
								{
									// Calculate shadow offset
									int shadowOffset = 0;
									// The offset is non-zero only in the shadow pass; with a zero
									// ShadowOffset the shadow pass draws nothing for the point
									// (see the check before FillRectangle).
									if ( shadow )
									{
										shadowOffset = ser.ShadowOffset;
									}

									// Draw column or label
									if ( ! textShadow )
									{
										// Check for object out of plotting area
										bool doClipping = false;
										// Extra clipping to the plot area is set only when the
										// rectangle sticks out, and is reset after drawing.
										if ( rect.X < area.PlotAreaPosition.X || rect.Right > area.PlotAreaPosition.Right() ||
											rect.Y < area.PlotAreaPosition.Y || rect.Bottom > area.PlotAreaPosition.Bottom())
										{
											graph.SetClipRel( area.PlotAreaPosition.ToRectangleF() );
											doClipping = true;
										}

										// Start hot region
										graph.StartHotRegion( currentDataPoint );

										// Animate drawing object if required
										if ( common.AnimationManager.IsAnimated( currentDataPoint, DataPointAnimationElement.Point ) && common.AnimationManager.GetStatus() == AnimationStatus.NotAnimated )
										{
											// The column rises from a zero-height rectangle on the
											// crossing line; both branches set the same start.
											common.AnimationManager.Initialize( Animation2DStyle.RiseRegionFromRegion );
											if ( yBottomGraph < yTopGraph )
											{
												common.AnimationManager.SetStart( graph.GetAbsoluteRectangle( new RectangleF( rect.X, (float)yAxisValue.GetPosition( yAxisValue.Crossing ), rect.Width, 0 ) ) );
											}
											else
											{
												common.AnimationManager.SetStart( graph.GetAbsoluteRectangle( new RectangleF( rect.X, (float)yAxisValue.GetPosition( yAxisValue.Crossing ), rect.Width, 0 ) ) );
											}
										}

										graph.StartAnimation();

										// Draw shadow
										if ( ! shadow || shadowOffset != 0 )
										{
											// In the shadow pass both fill colours are transparent
											// and the default bar style is used, so only the
											// shadow cast by ShadowOffset and ShadowColor shows.
											graph.FillRectangle( rect, ( ! shadow ) ? currentDataPoint.Color : Color.Transparent,
												currentDataPoint.BackHatchStyle, currentDataPoint.BackImage,
												currentDataPoint.BackImageMode, currentDataPoint.BackImageTranspColor, currentDataPoint.BackImageAlign, currentDataPoint.BackGradientType,
												(! shadow) ? currentDataPoint.BackGradientEndColor : Color.Transparent,
												currentDataPoint.BorderColor, currentDataPoint.BorderWidth, currentDataPoint.BorderStyle,
												ser.ShadowColor, shadowOffset, PenAlignment.Inset, (! shadow) ? ChartGraphics.GetBarDrawingStyle(currentDataPoint) : BarDrawingStyle.Default,
												true );
										}

										graph.StopAnimation();

										graph.EndHotRegion();

										// Remove axes clip
										if ( doClipping )
										{
											graph.ResetClip();
										}
									}
									else	// Draw label
									{
										// Animate labels if required
										if ( common.AnimationManager.IsAnimated( currentDataPoint, DataPointAnimationElement.Label ) && common.AnimationManager.GetStatus() == AnimationStatus.NotAnimated )
										{
											// Calculate marker point position
											PointF markerPoint = PointF.Empty;
											// The label animation starts on the crossing line
											// below the column centre.
											markerPoint.Y = (float) yAxisValue.GetLinearPosition( yAxisValue.Crossing );
											markerPoint.X = (float) xValueGraph;
											common.AnimationManager.SetStart( graph.GetAbsolutePoint( markerPoint ) );
										}

										graph.StartAnimation();
										// Draw data point label text
									    this.PaintDataPointLabel(common, graph, area, currentDataPoint, point, ser, rect);

										graph.StopAnimation();
									}
								}
							}

							// Build point regions list
							if ( common.ProcessModeRegions && ! shadow && ! textShadow )
							{
								// Hot regions are recorded only once, in the column pass, so each
								// point gets one region.
								common.HotRegionsList.AddHotRegion( graph, rect, currentDataPoint, ser.Name, point );
							}

							// Call PostPaint event
							if ( ! direct )
							{
								common.DataManager.InvokePostPaint( ser, new ChartPaintEventArgs( graph, common, area.PlotAreaPosition ) );
							}

							// Get real Y value
							if ( yAxisValue.Logarithmic )
							{
								yTop = System.Math.Pow( yAxisValue.logarithmBase, yTop );
							}

							// Any later series at this point now stacks on the sums. They are
							// assigned rather than added because yPositionV already includes the
							// earlier segments of that sign.
							notEmptyPointIndex ++;

							if ( GetYValue( common, area, ser, currentDataPoint, point, 0 ) >= 0 )
							{
								posRunningSum = yPositionV;
							}
							else
							{
								negRunningSum = yPositionV;
							}
						}
					}
				}
			}

			// Clear attributes with unique data on multi chart types with the same chart area
			if ( diffAxes )
			{
				// Takes the axis prefixes back off the group attributes written above.
				RestoreStackGroups( common, area );
			}
		}

		/// <summary>
		/// Takes the axis pair off each series' stack-group attribute again, giving back the user's
		/// value, or deleting the attribute where it had none.
		/// </summary>
		private void RestoreStackGroups( CommonElements common, ChartArea area )
		{
			for ( int i = 0 ; i < common.DataManager.Series.Count ; i ++ )
			{
				Series ser = common.DataManager.Series[ i ];
				if ( string.Compare( ser.ChartType, this.Name, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.ChartArea == area.Name && ser.IsVisible() )
				{
					string location = GetStackGroup( ser );
					// Everything before and including the separator is dropped; a value with no
					// separator is kept as it is.
					int firstSeparatorIndex = location.IndexOf( StringDecoder.Decode("ᓈᓈ") );
					if ( firstSeparatorIndex >= 0 )
					{
						location = location.Substring( firstSeparatorIndex + 2 );
					}
					if ( location.Length > 0 )
					{
						ser[StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")] = location;
					}
					else
					{
						ser.DeleteAttribute(StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ"));
					}
				}
			}
		}

		/// <summary>
		/// Returns, in collection order, the visible series whose type matches chartTypeName
		/// case-insensitively and whose area and stack group match exactly; the array is empty when
		/// none match.
		/// </summary>
		internal static Series[] FilterSeries( CommonElements common, string measurementUnit, string chartTypeName, string chartAreaName )
		{
			System.Collections.ArrayList seriesList = new System.Collections.ArrayList();
			foreach ( Series ser in common.DataManager.Series )
			{
				if ( string.Compare( ser.ChartType, chartTypeName, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && chartAreaName == ser.ChartArea && ser.IsVisible() && GetStackGroup( ser ) == measurementUnit )
				{
					seriesList.Add( ser );
				}
			}
			Series[] result = new Series[ seriesList.Count ];
			int i = 0;
			foreach ( Series ser in seriesList )
			{
				result[ i ++ ] = ser;
			}

			return result;
		}

		/// <summary>
		/// Unset means an empty group, so all series without the attribute share one stack.
		/// </summary>
		internal static string GetStackGroup( Series ser )
		{
			string result = string.Empty;
			if ( ser.IsAttributeSet(StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")) )
			{
				result = ser[StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒰᓛᓘᓞᓙᒷᓊᓖᓎ")];
			}
			return result;
		}

		/// <summary>
		/// Static and independent of this class's Name: true only for the four stacked column and
		/// bar enum values.
		/// </summary>
		internal static bool IsStackedSeries( Series ser )
		{
			if ( ser.Type == SeriesChartType.StackedColumn || ser.Type == SeriesChartType.StackedColumn100 ||
				ser.Type == SeriesChartType.StackedBar || ser.Type == SeriesChartType.StackedBar100 )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Draws one 2D label centred on the column rectangle. The clip is swapped for a new
		/// Region, which in GDI+ is unbounded, so the label can extend past the plot-area clip
		/// Paint set; the old clip is restored at the end.
		/// </summary>
		public void PaintDataPointLabel(CommonElements common, ChartGraphics graph, ChartArea area, DataPoint point, int pointIndex, Series ser, System.Drawing.RectangleF rectSize)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			Region oldClip = graph.Clip;
			graph.Clip = new Region();

			if ( point.ShowLabelAsValue || point.Label.Length > 0 )
			{
				// Get point label text
				string text;
				// Without an explicit label the value is formatted. GetYValue with index 0 returns
				// the point's own value in 2D, so the label shows the segment value and not the
				// stacked total.
				if ( point.Label.Length == 0 )
				{
					double yV = GetYValue( common, area, ser, point, pointIndex, 0 );
					if ( this.roundLabelValues && point.LabelFormat.Length == 0 )
					{
						yV = System.Math.Round( yV, 2 );
					}
					text = LabelFormatter.FormatPointValue( ser.m_chartGraph, point, yV, point.LabelFormat, ser.YValueType, ChartElementType.DataPoint );
				}
				// Replacekeywords with real values
				else
				{
					text = point.ReplaceKeywords( point.Label );
				}

				// Calculate center of the column
				System.Drawing.PointF pointPos = PointF.Empty;
				pointPos.X = (float) ( rectSize.X + ( rectSize.Width / 2 ) );
				pointPos.Y = (float)(rectSize.Y + (rectSize.Height / 2));


				// Change font angle to 0, if smart label positioning is used
				int fontAngle = point.FontAngle;
				// Whitespace-only text draws nothing.
				if ( text.Trim().Length != 0 )
				{
					// Calculate size of the text
					SizeF textSize = SizeF.Empty;
					// With smart labels, overlapping markers is allowed and all-direction movement
					// is narrowed to up and down, both only for this call and restored right
					// after; the font angle is forced to 0.
					if ( ser.SmartLabels.Enabled )
					{
						using ( StringFormat measureFormat = new StringFormat( StringFormat.GenericTypographic ) )
						{
							textSize = graph.GetRelativeSize( graph.MeasureString( text, point.Font, new SizeF( 1000, 1000 ), measureFormat ) );
						}

						bool oldMarkerOverlapping = ser.SmartLabels.MarkerOverlapping;
						LabelAlignment oldMovingDirection = ser.SmartLabels.MovingDirection;

						// Enable label/marker overlaping and single directional marker movement.
						ser.SmartLabels.MarkerOverlapping = true;
						if ( ser.SmartLabels.MovingDirection == ( LabelAlignment.Top | LabelAlignment.Bottom | LabelAlignment.Right | LabelAlignment.Left | LabelAlignment.TopLeft | LabelAlignment.TopRight | LabelAlignment.BottomLeft | LabelAlignment.BottomRight ) )
						{
							ser.SmartLabels.MovingDirection = LabelAlignment.Top | LabelAlignment.Bottom;
						}

						// Set point label position using smart labels position algorithm
						pointPos = area.smartLabels.AdjustPointLabel( common, graph, area, ser.SmartLabels, pointPos, textSize, ref format, pointPos, new SizeF( 0, 0 ), LabelAlignment.Center );

						// restore marker overlapping property
						ser.SmartLabels.MarkerOverlapping = oldMarkerOverlapping;
						ser.SmartLabels.MovingDirection = oldMovingDirection;

						fontAngle = 0;
					}

					if ( ! pointPos.IsEmpty )
					{
						PointF position = graph.GetAbsolutePoint( pointPos );
						// Without antialiasing, X is rounded up to a whole pixel plus one, then
						// converted back to relative coordinates.
						if ( graph.TextRenderingHint != System.Drawing.Text.TextRenderingHint.AntiAlias )
						{
							position.X = (float)System.Math.Ceiling(position.X) + 1;
							pointPos = graph.GetRelativePoint( position );
						}

						// Get TextSize if it wasn't calculated before
						if ( textSize.IsEmpty )
						{
							using ( StringFormat measureFormat = new StringFormat( StringFormat.GenericTypographic ) )
							{
								textSize = graph.GetRelativeSize( graph.MeasureString( text, point.Font, new SizeF( 1000, 1000 ), measureFormat ) );
							}
						}

						// Calculate position of the label background rectangle
						RectangleF rect = RectangleF.Empty;
						// The background is the text size plus an eighth of its height and one
						// average character width, raised by a tenth of the height. E.g. text
						// "125" of 30x10 gives 40x11.25.
						SizeF rectSize2 = new SizeF( textSize.Width, textSize.Height );
						rectSize2.Height += textSize.Height / 8.0F;
						rectSize2.Width += rectSize2.Width / text.Length;

						rect = new System.Drawing.RectangleF( pointPos.X - rectSize2.Width / 2, pointPos.Y - rectSize2.Height / 2 - textSize.Height / 10.0F, rectSize2.Width, rectSize2.Height );

						// Draw data point label and it's background
						using ( SolidBrush brush = new SolidBrush( point.FontColor ) )
						{
							graph.DrawPointLabelStringRel( common, text, point.Font, brush, pointPos, format, fontAngle, rect, point.LabelBackColor, point.LabelBorderColor, point.LabelBorderWidth, point.LabelBorderStyle, ser, point, pointIndex );
						}
					}
				}
			}

			// Disposes the temporary unbounded region before putting the saved clip back.
			graph.Clip.Dispose();
			graph.Clip = oldClip;
			oldClip = null;
			format.Dispose();
			format = null;
		}

		/// <summary>
		/// Three modes. In 2D, or with index -2, it returns the point's own value, interpolated
		/// when empty. In 3D with -1 it returns the value minus the stack base below it. Any other
		/// index in 3D returns the cumulative stack top and leaves the base sums in the fields.
		/// </summary>
		public virtual double GetYValue( CommonElements common, ChartArea area, Series series, DataPoint point, int pointIndex, int yValueIndex )
		{
			double yValue = double.NaN;

			// Regular calculation
			if (!area.Area3DStyle.Enable3D || yValueIndex == -2)
			{
				if (!point.Empty)
				{
					return point.YValues[0];
				}
				return this.GetEmptyPointValue( point, pointIndex, yValueIndex );
			}


			// Running totals for 3D charts
			if ( yValueIndex == -1 )
			{
				// The base defaults to the axis crossing when no series of that sign lies below.
				Axis yAxisValue = area.GetAxis( AxisName.Y, series.YAxisType, series.YSubAxisName );
				double yCrossing = yAxisValue.Crossing;

				// This nested call reruns the summing, so the sum fields hold exactly the series
				// below this one. E.g. A=3, B=-2, C=4: for C the top is 7 and positiveStackSum is
				// 3, so the result is 4.
				yValue = this.GetYValue( common, area, series, point, pointIndex, 0 );
				if ( yValue >= 0 )
				{
					if ( ! double.IsNaN( this.positiveStackSum ) )
					{
						yCrossing = this.positiveStackSum;
					}
				}
				else
				{
					if ( ! double.IsNaN( this.negativeStackSum ) )
					{
						yCrossing = this.negativeStackSum;
					}
				}
				return yValue - yCrossing;
			}
			// Reset on every summing call; with no series below, they stay NaN.
			this.positiveStackSum = double.NaN;
			this.negativeStackSum = double.NaN;

			foreach ( Series ser in common.DataManager.Series )
			{
				// Series order in the collection is stacking order. The area is compared with the
				// current culture and the type with the invariant culture, both ignoring case.
				if ( string.Compare( series.ChartArea, ser.ChartArea, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 && string.Compare( series.ChartType, ser.ChartType, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 && ser.IsVisible() )
				{
					string assignedMesUnit = GetStackGroup( ser );
					if ( this.isPainting && assignedMesUnit != this.currentSeriesName )
					{
						continue;
					}

					if ( double.IsNaN( yValue ) )
					{
						// Only the first series gets a bounds check; a too-short first series adds
						// 0.
						if ( ser.Points.Count >= pointIndex + 1 )
						{
							yValue = ser.Points[ pointIndex ].YValues[ 0 ];
						}
						else
						{
							yValue = 0.0;
						}
					}
					else
					{
						// Later series add the sum of their own sign. In the A=3, B=-2, C=4
						// example: A gives 3 (pos=3), B gives -2 (neg=-2), C gives 4 + 3 = 7.
						yValue = ser.Points[ pointIndex ].YValues[ 0 ];
						if ( yValue >= 0 && ! double.IsNaN( this.positiveStackSum ) )
						{
							yValue += this.positiveStackSum;
						}
						if ( yValue < 0 && ! double.IsNaN( this.negativeStackSum ) )
						{
							yValue  += this.negativeStackSum;
						}
					}

					if ( string.Compare( series.Name, ser.Name, true, System.Globalization.CultureInfo.CurrentCulture ) == 0 )
					{
						// Stops before updating the sums, so they keep the base below the
						// requested series.
						break;
					}
					if ( yValue >= 0 )
					{
						this.positiveStackSum = yValue;
					}
					if ( yValue < 0 )
					{
						this.negativeStackSum = yValue;
					}
				}
			}

			return yValue;
		}

		/// <summary>
		/// 3D path. Bars come already placed and ordered as DataPoint3D items from
		/// NormalizeRectangularSeries for the cluster that holds seriesToDraw; their index is
		/// 1-based, hence the index - 1 lookups.
		/// </summary>
		private void Draw3D( bool direct, ChartGraphics graph, CommonElements common, ChartArea area, bool shadow, Series seriesToDraw )
		{
			if ( shadow && ! direct )
			{
				return;
			}

			// Names of the series clustered with seriesToDraw; these are the bars this call draws.
			System.Collections.ArrayList chartTypesList = null;
			chartTypesList = area.GetClusterSeriesNames( seriesToDraw.Name );
			common.DataManager.GetNumberOfPoints( (string[]) chartTypesList.ToArray( typeof( string ) ) );

			System.Collections.ArrayList barsList = area.NormalizeRectangularSeries( chartTypesList, this, direct, COPCoordinates.X | COPCoordinates.Y, null, 0, false );
			bool drawLabel = false;

			foreach ( object data in barsList )
			{
				// Data point
				DataPoint3D dataPoint3D = (DataPoint3D)data;
				DataPoint point = dataPoint3D.pointInfo;
				Series ser = point.series;

				// Assigned measurement units
				this.currentSeriesName = GetStackGroup( ser );

				// Point is not visible in the chart
				point.m_position = new System.Drawing.PointF( float.NaN, float.NaN );

				// Y axis value
				Axis yAxisValue = area.GetAxis( AxisName.Y, ser.YAxisType, ser.YSubAxisName );
				Axis xAxisValue = area.GetAxis( AxisName.X, ser.XAxisType, ser.XSubAxisName );

				BarDrawingStyle barDrawingStyle = ChartGraphics.GetBarDrawingStyle(point);

				// Get top and bottom darkening of the column
				float topDarkening = 0.5f;
				float bottomDarkening = 0.5f;
				bool firstPoint = true;
				bool lastPoint = false;

				// Scans the series at indices 0 to chartTypesList.Count - 1 of the whole
				// collection. firstPoint finds the first non-zero value at this index; lastPoint
				// becomes true on reaching ser and false again if a later series is non-zero.
				for ( int j = 0 ; j < chartTypesList.Count ; j ++ )
				{
					Series nextSerie = common.DataManager.Series[ j ];
					if ( firstPoint && dataPoint3D.index <= nextSerie.Points.Count && nextSerie.Points[ dataPoint3D.index - 1 ].YValues[ 0 ] != 0 )
					{
						firstPoint = false;
						if ( nextSerie.Name == ser.Name )
						{
							bottomDarkening = 0f;
						}
					}

					if ( nextSerie.Name == ser.Name )
					{
						lastPoint = true;
					}
					else if ( dataPoint3D.index <= nextSerie.Points.Count && nextSerie.Points[ dataPoint3D.index - 1 ].YValues[ 0 ] != 0 )
					{
						lastPoint = false;
					}
				}

				if (lastPoint)
				{
					topDarkening = 0f;
				}

				// With several stack groups and no clustering, the same test is redone by name
				// only among series of ser's group, overriding the result above.
				if ( area.stackedSeries != null && area.stackedSeries.Count > 1 && ! area.Area3DStyle.Clustered )
				{
					string assignedMeasurementUnit = GetStackGroup( ser );
					bool firstPoint2 = true;
					bool lastPoint2 = false;

					foreach ( string name in chartTypesList )
					{
						Series nextSerie = common.DataManager.Series[ name ];
						if ( GetStackGroup( nextSerie ) == assignedMeasurementUnit )
						{
							if ( firstPoint2 && dataPoint3D.index < nextSerie.Points.Count && nextSerie.Points[ dataPoint3D.index - 1 ].YValues[ 0 ] != 0 )
							{
								firstPoint2 = false;
								if ( name == ser.Name )
								{
									bottomDarkening = 0f;
								}
							}
							if ( name == ser.Name )
							{
								lastPoint2 = true;
							}
							else if ( dataPoint3D.index < nextSerie.Points.Count && nextSerie.Points[ dataPoint3D.index - 1 ].YValues[ 0 ] != 0 )
							{
							    lastPoint2 = false;
							}
						}
					}
					if ( lastPoint2 )
					{
						topDarkening = 0f;
					}
				}

				// Call order is required: index 0 computes the stack top and leaves the sums that
				// the -1 call reads. Despite the names, yBottom is the top and barHeight the base;
				// e.g. 7 and 7 - 4 = 3.
				double yBottom = this.GetYValue( common, area, ser, dataPoint3D.pointInfo, dataPoint3D.index - 1, 0 );
				double barHeight = yBottom - this.GetYValue( common, area, ser, dataPoint3D.pointInfo, dataPoint3D.index - 1, -1 );

				yBottom = yAxisValue.GetLogValue( yBottom );
				barHeight = yAxisValue.GetLogValue( barHeight );

				// When an end is clamped to the view, that face is darkened again so the cut end
				// is shaded.
				if ( barHeight > yAxisValue.ViewMaximum )
				{
					topDarkening = 0.5f;
					barHeight = yAxisValue.ViewMaximum;
				}
				else if ( barHeight < yAxisValue.ViewMinimum )
				{
					bottomDarkening = 0.5f;
					barHeight = yAxisValue.ViewMinimum;
				}

				if ( yBottom > yAxisValue.ViewMaximum )
				{
					topDarkening = 0.5f;
					yBottom = yAxisValue.ViewMaximum;
				}
				else if ( yBottom < yAxisValue.ViewMinimum )
				{
					bottomDarkening = 0.5f;
					yBottom = yAxisValue.ViewMinimum;
				}

				double yBottomGraph = yAxisValue.GetLinearPosition( yBottom );
				double barHeightGraph = yAxisValue.GetLinearPosition( barHeight );

				RectangleF rect = RectangleF.Empty;
				try
				{
					rect.X = (float) ( dataPoint3D.x - dataPoint3D.width / 2 );
					rect.Width = (float) dataPoint3D.width;
					// When the two positions come in reverse order, as for negative columns, the
					// darkening values are swapped to follow the rectangle's edges.
					if ( barHeightGraph < yBottomGraph )
					{
						float temp = bottomDarkening;
						bottomDarkening = topDarkening;
						topDarkening = temp;

						rect.Y = (float) barHeightGraph;
						rect.Height = (float) yBottomGraph - rect.Y;
					}
					else
					{
						rect.Y = (float) yBottomGraph;
						rect.Height = (float) barHeightGraph - rect.Y;
					}
				}
				catch ( System.Exception )
				{
					continue;
				}

				// Set position
				point.m_position = new System.Drawing.PointF( (float) dataPoint3D.x, rect.Top );

				// Draw element or process hot regions
				if ( ! point.Empty )
				{
					// Indexed bars use their 1-based index as X.
					double xValue = dataPoint3D.indexedXValue ? dataPoint3D.index : point.XValue;
					xValue = xAxisValue.GetLogValue(xValue);

					if ( !(xValue < xAxisValue.ViewMinimum || xValue > xAxisValue.ViewMaximum) )
					{
						if ( !(yBottom < yAxisValue.ViewMinimum && barHeight < yAxisValue.ViewMinimum) )
						{
							if ( !(yBottom > yAxisValue.ViewMaximum && barHeight > yAxisValue.ViewMaximum) )
							{
								// Check for object out of plotting area
								bool doClipping = false;
								// Bars wholly outside horizontally are skipped, and partly visible
								// ones are trimmed instead of clipped. E.g. X 8, width 10, plot X
								// 10 gives X 10, width 8.
								if ( rect.Right > area.PlotAreaPosition.X && rect.X < area.PlotAreaPosition.Right() )
								{
									if ( rect.X < area.PlotAreaPosition.X )
									{
										rect.Width -= area.PlotAreaPosition.X - rect.X;
										rect.X = area.PlotAreaPosition.X;
									}
									if ( rect.Right > area.PlotAreaPosition.Right() )
									{
										rect.Width -= rect.Right - area.PlotAreaPosition.Right();
									}

									if ( rect.Width < 0 )
									{
										rect.Width = 0;
									}

									// Draw element
									if ( rect.Height != 0.0 && rect.Width != 0.0 )
									{
										// When hot regions are being built, a path is also
										// calculated, and Draw3DCylinder returns it for
										// AddHotRegion.
										DrawingOperationType operationType = DrawingOperationType.DrawElement;
										if ( common.ProcessModeRegions )
										{
											operationType |= DrawingOperationType.CalcElementPath;
										}

										graph.StartHotRegion( point );

										if ( common.AnimationManager.IsAnimated( point, DataPointAnimationElement.Point ) )
										{
											this.InitializePointAnimation3D( common.AnimationManager, rect, dataPoint3D.depth, (float) yAxisValue.GetLinearPosition( yAxisValue.Crossing ), dataPoint3D.zPos, area.matrix3D, graph, ( yBottom < xAxisValue.Crossing ) );
										}

                                        graph.StartAnimation();

										GraphicsPath path = graph.Draw3DCylinder(rect, dataPoint3D.depth, dataPoint3D.zPos,
											area.matrix3D, area.Area3DStyle.Light,
											point.Color, topDarkening, bottomDarkening,
											point.BackHatchStyle, point.BackImage,
											point.BackImageMode, point.BackImageTranspColor,
											point.BackImageAlign, point.BackGradientType,
											point.BackGradientEndColor, point.BorderColor, point.BorderWidth,
											point.BorderStyle, PenAlignment.Inset, barDrawingStyle,
											true, operationType);
										graph.StopAnimation();

										// End hot region
										graph.EndHotRegion();

										// Remove axes clip
										if ( doClipping )
										{
											graph.ResetClip();
										}

										// Build point regions list
										if ( common.ProcessModeRegions && !shadow )
										{
											common.HotRegionsList.AddHotRegion( path, false, graph, point, ser.Name, dataPoint3D.index - 1 );
										}

										// Draw labels if required
										if ( point.ShowLabelAsValue || point.Label.Length > 0 )
										{
											// Labels are drawn in a second loop after all bars, so
											// no bar covers a label.
											drawLabel = true;
										}
									}
								}
							}
						}
					}
				}
			}

			if ( ! drawLabel )
			{
				return;
			}

			// Draw labels
			foreach ( object data in barsList )
			{
				// Data point
				DataPoint3D dataPoint3D = (DataPoint3D)data;
				DataPoint point = dataPoint3D.pointInfo;
				Series ser = point.series;

				// Y axis value
				Axis yAxisValue = area.GetAxis( AxisName.Y, ser.YAxisType, ser.YSubAxisName );
				Axis xAxisValue = area.GetAxis( AxisName.X, ser.XAxisType, ser.XSubAxisName );

				// Get top and bottom values of the column
				double yTop = this.GetYValue( common, area, ser, dataPoint3D.pointInfo, dataPoint3D.index - 1, 0 );
				if ( yTop > yAxisValue.ViewMaximum )
				{
					yTop = yAxisValue.ViewMaximum;
				}
				if ( yTop < yAxisValue.ViewMinimum )
				{
					yTop = yAxisValue.ViewMinimum;
				}

				yTop = yAxisValue.GetLogValue( yTop );

				double yPosition = dataPoint3D.yPosition;
				double barHeight = yTop - yAxisValue.GetLogValue( this.GetYValue( common, area, ser, dataPoint3D.pointInfo, dataPoint3D.index - 1, -1 ) );

				double yHeight = dataPoint3D.height;

				RectangleF rect = RectangleF.Empty;

				try
				{
					rect.X = (float) ( dataPoint3D.x - dataPoint3D.width / 2 );
					rect.Width = (float) dataPoint3D.width;
					if ( yHeight < yPosition )
					{
						rect.Y = (float) yHeight;
						rect.Height = (float) yPosition - rect.Y;
					}
					else
					{
						rect.Y = (float) yPosition;
						rect.Height = (float) yHeight - rect.Y;
					}
				}
				catch ( System.Exception )
				{
					continue;
				}

				// Draw element or process hot regions
				if ( ! point.Empty && ! direct )
				{
					double xValue = dataPoint3D.indexedXValue ? dataPoint3D.index : point.XValue;
					xValue = xAxisValue.GetLogValue(xValue);

					if ( !(xValue < xAxisValue.ViewMinimum || xValue > xAxisValue.ViewMaximum) )
					{
						if ( !(yTop < yAxisValue.ViewMinimum && barHeight < yAxisValue.ViewMinimum) )
						{
							if ( !(yTop > yAxisValue.ViewMaximum && barHeight > yAxisValue.ViewMaximum) )
							{
								// Animate labels if required
								if ( common.AnimationManager.IsAnimated( dataPoint3D.pointInfo, DataPointAnimationElement.Label ) && common.AnimationManager.GetStatus() == AnimationStatus.NotAnimated )
								{
									// Calculate marker point position
									PointF markerPoint = PointF.Empty;
									markerPoint.Y = (float)yAxisValue.GetLinearPosition( yAxisValue.Crossing );
									markerPoint.X = (float)xAxisValue.GetLinearPosition( xValue );

									// The label animation starts at the crossing below the bar,
									// projected at the front depth.
									Point3D[] p = new Point3D[1];
									p[0] = new Point3D( markerPoint.X, markerPoint.Y, dataPoint3D.depth + dataPoint3D.zPos );
									area.matrix3D.TransformPoints( p );

									common.AnimationManager.SetStart( graph.GetAbsolutePoint( p[0].PointF ) );
								}

								graph.StartAnimation();

								// Draw labels
								this.Paint3DPointLabel( common, graph, area, dataPoint3D, dataPoint3D.index - 1, ser, rect );


								graph.StopAnimation();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets up the rise animation only when nothing is animating yet. Points 0-3 are the front
		/// corners (depth dep + zpos), 4-7 the back corners, and 8-11 the crossing-level corners.
		/// The start polygon uses only crossing-level points and the end polygon the real corners,
		/// so the box grows out of the crossing plane.
		/// </summary>
		private void InitializePointAnimation3D( AnimationManager am, System.Drawing.RectangleF rect, float dep, float crossing, float zpos, Matrix3D matrix3D, ChartGraphics graph, bool isBar )
		{
			if ( am.GetStatus() == AnimationStatus.NotAnimated )
			{
				am.Initialize( Animation2DStyle.RiseRegionFromRegion );

				Point3D[] points = new Point3D[ 12 ];
				points[0] = new Point3D( rect.X, rect.Y, dep + zpos );
				points[1] = new Point3D( rect.X, rect.Bottom, dep + zpos );
				points[2] = new Point3D( rect.Right, rect.Bottom, dep + zpos );
				points[3] = new Point3D( rect.Right, rect.Y, dep + zpos );
				points[4] = new Point3D( rect.X, rect.Y, dep );
				points[5] = new Point3D( rect.X, rect.Bottom, dep );
				points[6] = new Point3D( rect.Right, rect.Bottom, dep );
				points[7] = new Point3D( rect.Right, rect.Y, dep );
				points[8] = new Point3D( rect.X, crossing, dep + zpos );
				points[9] = new Point3D( rect.Right, crossing, dep + zpos );
				points[10] = new Point3D( rect.Right, crossing, dep );
				points[11] = new Point3D( rect.X, crossing, dep );
				matrix3D.TransformPoints( points );

				PointF[] start = new PointF[ 8 ];
				start[0] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[11].X, points[11].Y ) );
				start[1] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[8].X, points[8].Y ) );
				start[2] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[9].X, points[9].Y ) );
				start[3] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[10].X, points[10].Y ) );
				start[4] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[11].X, points[11].Y ) );
				start[5] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[8].X, points[8].Y ) );
				start[6] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[9].X, points[9].Y ) );
				start[7] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[10].X, points[10].Y ) );
				am.SetStart( start );

				start = new PointF[ 8 ];
				start[0] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[5].X, points[5].Y ) );
				start[1] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[1].X, points[1].Y ) );
				start[2] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[2].X, points[2].Y ) );
				start[3] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[6].X, points[6].Y ) );
				start[4] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[4].X, points[4].Y ) );
				start[5] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[0].X, points[0].Y ) );
				start[6] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[3].X, points[3].Y ) );
				start[7] = graph.GetAbsolutePoint( new System.Drawing.PointF( points[7].X, points[7].Y ) );
				am.SetEnd( start );
			}
		}

		/// <summary>
		/// 3D counterpart of PaintDataPointLabel: the column centre is projected through matrix3D
		/// at depth + zPos before smart-label placement and drawing.
		/// </summary>
		internal void Paint3DPointLabel( CommonElements common, ChartGraphics graph, ChartArea area, DataPoint3D point3D, int pointIndex, Series ser, System.Drawing.RectangleF rectSize )
		{
			DataPoint point = point3D.pointInfo;

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			Region oldClip = graph.Clip;
			graph.Clip = new Region();

			if ( point.ShowLabelAsValue || point.Label.Length > 0 )
			{
				// Get point label text
				string text;
				if ( point.Label.Length == 0 )
				{
					// Index -2 takes GetYValue's plain branch, so the 3D label shows the point's
					// own value, not the stacked total.
					double yV = GetYValue( common, area, ser, point, pointIndex, -2);
					if ( this.roundLabelValues && point.LabelFormat.Length == 0 )
					{
						yV = System.Math.Round( yV, 2 );
					}
					text = LabelFormatter.FormatPointValue( ser.m_chartGraph, point, yV, point.LabelFormat, ser.YValueType, ChartElementType.DataPoint );
				}
				// Replacekeywords with real values
				else
				{
					text = point.ReplaceKeywords( point.Label );
				}

				// Calculate center of the column
				System.Drawing.PointF pointPos = PointF.Empty;
				pointPos.X = (float) ( rectSize.X + ( rectSize.Width / 2 ) );
				pointPos.Y = (float)(rectSize.Y + (rectSize.Height / 2));

				// Convert center position to proper percents w.r.t. 3D transformation matrix
				Point3D[] p = new Point3D[1];
				p[0] = new Point3D(pointPos.X,pointPos.Y,(float)(point3D.depth + point3D.zPos));
				area.matrix3D.TransformPoints(p);
				pointPos.X = p[0].X;
				pointPos.Y = p[0].Y;

				// Change font angle to 0, if smart label positioning is used
				int fontAngle = point.FontAngle;

				// Calculate size of the text
				SizeF textSize = SizeF.Empty;
				if ( ser.SmartLabels.Enabled )
				{
					textSize = graph.GetRelativeSize( graph.MeasureString( text, point.Font, new SizeF( 1000, 1000 ), new StringFormat( StringFormat.GenericTypographic ) ) );

					bool oldMarkerOverlapping = ser.SmartLabels.MarkerOverlapping;
					LabelAlignment oldMovingDirection = ser.SmartLabels.MovingDirection;

					// Enable label/marker overlaping and single directional marker movement.
					ser.SmartLabels.MarkerOverlapping = true;
					if ( ser.SmartLabels.MovingDirection == ( LabelAlignment.Top | LabelAlignment.Bottom | LabelAlignment.Right | LabelAlignment.Left | LabelAlignment.TopLeft | LabelAlignment.TopRight | LabelAlignment.BottomLeft | LabelAlignment.BottomRight ) )
					{
						ser.SmartLabels.MovingDirection = LabelAlignment.Top | LabelAlignment.Bottom;
					}

					// Set point label position using smart labels position algorithm
					pointPos = area.smartLabels.AdjustPointLabel( common, graph, area, ser.SmartLabels, pointPos, textSize, ref format, pointPos, new SizeF( 0, 0 ), LabelAlignment.Center );

					// restore marker overlapping property
					ser.SmartLabels.MarkerOverlapping = oldMarkerOverlapping;
					ser.SmartLabels.MovingDirection = oldMovingDirection;

					fontAngle = 0;
				}

				if ( ! pointPos.IsEmpty )
				{
					// Get TextSize if it wasn't calculated before
					if ( textSize.IsEmpty )
					{
						textSize = graph.GetRelativeSize( graph.MeasureString( text, point.Font, new SizeF( 1000, 1000 ), new StringFormat( StringFormat.GenericTypographic ) ) );
					}

					// Calculate position of the label background rectangle
					RectangleF rect = RectangleF.Empty;
					SizeF rectSize2 = new SizeF( textSize.Width, textSize.Height );
					rectSize2.Height += textSize.Height / 8.0F;
					rectSize2.Width += rectSize2.Width / text.Length;

					rect = new System.Drawing.RectangleF( pointPos.X - rectSize2.Width / 2, pointPos.Y - rectSize2.Height / 2 - textSize.Height / 10.0F, rectSize2.Width, rectSize2.Height );

					// Draw data point label and it's background
					using ( SolidBrush brush = new SolidBrush( point.FontColor ) )
					{
						graph.DrawPointLabelStringRel( common, text, point.Font, brush, pointPos, format, fontAngle, rect, point.LabelBackColor, point.LabelBorderColor, point.LabelBorderWidth, point.LabelBorderStyle, ser, point, pointIndex );
					}
				}
			}

			graph.Clip = oldClip;
		}

		/// <summary>
		/// Adds nothing, so stacked columns provide no marker positions for smart-label collision
		/// checks.
		/// </summary>
		public void AddSmartLabelMarkerPositions( CommonElements common, ChartArea area, Series series, System.Collections.ArrayList list )
		{
		}

		/// <summary>
		/// Value for an empty point. It returns 0 when the decoded attribute, read from
		/// EmptyPointStyle first and then the series, matches either of two decoded strings;
		/// otherwise it interpolates linearly between the nearest non-empty neighbours.
		/// </summary>
		internal double GetEmptyPointValue(DataPoint point, int pointIndex, int yValueIndex)
		{
			Series series = point.series;

			double prevYValue = 0;
			double nextYValue = 0;

			int prevPointIndex = 0;
			int nextPointIndex = series.Points.Count - 1;

			string emptyPointValue = string.Empty;
			if ( series.EmptyPointStyle.IsAttributeSet(StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ")) )
			{
				emptyPointValue = series.EmptyPointStyle[StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ")];
			}
			else if ( series.IsAttributeSet(StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ")) )
			{
				emptyPointValue = series[StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ")];
			}

			// Is empty point zero
			if ( string.Compare( emptyPointValue, StringDecoder.Decode("ᓃᓎᓛᓘ"), false, CultureInfo.InvariantCulture ) == 0 ||
				string.Compare( emptyPointValue, StringDecoder.Decode(""), false, CultureInfo.InvariantCulture ) == 0 )
			{
				return 0;
			}

			int i;
			// Find previous value
			for ( i = pointIndex ; i >= 0 ; i -- )
			{
				if ( !series.Points[ i ].Empty )
				{
					prevYValue = series.Points[ i ].YValues[ yValueIndex ];
					prevPointIndex = i;
					break;
				}
				prevYValue = double.NaN;
			}

			// Find next value
			for ( i = pointIndex ; i < series.Points.Count ; i ++ )
			{
				// Exceptions inside the forward scan are ignored, and scanning continues with the
				// next point.
				try
				{
					if ( !series.Points[ i ].Empty )
					{
						nextYValue = series.Points[ i ].YValues[ yValueIndex ];
						nextPointIndex = i;
						break;
					}
					nextYValue = double.NaN;
				}
				catch ( System.Exception )
				{
				}
			}

			// If start or end point
			if ( double.IsNaN( prevYValue ) )
			{
				if ( double.IsNaN( nextYValue ) )
				{
					prevYValue = 0;
				}
				else
				{
					prevYValue = nextYValue;
				}
			}

			if ( double.IsNaN( nextYValue ) )
			{
				nextYValue = prevYValue;
			}

			// Equal X values return the average, which also avoids dividing by zero in the slope.
			if ( series.Points[ nextPointIndex ].XValue == series.Points[ prevPointIndex ].XValue )
			{
				return ( prevYValue + nextYValue ) / 2;
			}

			// Calculate real point Y value
			double k = ( prevYValue - nextYValue ) / ( series.Points[ nextPointIndex ].XValue - series.Points[ prevPointIndex ].XValue );
			return -k * ( point.XValue - series.Points[ prevPointIndex ].XValue ) + prevYValue;
		}
	}
}
