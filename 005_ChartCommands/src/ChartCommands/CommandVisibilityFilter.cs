/*
 * Turns a chart hit-test result, or a chart element object, into an ObjectInfo that records which
 * chart area, axis, axis label, series, data point, legend, title or annotation was hit, plus a
 * ContextElementType naming the main one. Get is the entry point. It hands the object to
 * CreateFromObject, which maps by runtime type. When a HitTestResult still maps to Nothing, Get
 * retries with the axis, area, label or series that the result points to. Callers then read the
 * record through GetElement, GetElementObject, GetAxis2, HasElementOf and GetChartElementType, or
 * copy it with Clone and compare it with IsEquivalentTo.
 */
using System;
using System.Windows.Forms;

using Dundas.Charting.WebControl;


namespace ChartCommands
{
    /// <summary>
    /// Record of the chart elements found under one hit; a field left null, or PointIndex left at
    /// -1, means that element was not identified.
    /// </summary>
    internal class ObjectInfo
	{
		// Internal variables
		internal Dundas.Charting.WebControl.ChartArea HitChartArea = null;
		internal Dundas.Charting.WebControl.Title HitTitle = null;
		internal Dundas.Charting.WebControl.Annotation HitAnnotation = null;
		internal Dundas.Charting.WebControl.Axis HitAxis = null;
		internal Object AxisLabelObject = null;
		internal Dundas.Charting.WebControl.Axis LabelAxis = null;
		internal Dundas.Charting.WebControl.Series HitSeries = null;
		internal Dundas.Charting.WebControl.DataPoint HitDataPoint = null;
        internal Dundas.Charting.WebControl.Legend HitLegend = null;
        internal Dundas.Charting.WebControl.LegendItem HitLegendItem = null;
        /// <summary>
        /// Selects which field GetElement returns; it stays Nothing when no type branch in
        /// CreateFromObject matched.
        /// </summary>
        internal Dundas.Charting.WebControl.ContextElementType ElementType = Dundas.Charting.WebControl.ContextElementType.Nothing;
        /// <summary>
        /// Starts as a fresh HitTestResult, but Get replaces it with whatever element it was given,
        /// which may be a plain chart object or null.
        /// </summary>
        internal object HitTestObject = new Dundas.Charting.WebControl.HitTestResult();
		/// <summary>
		/// Stays -1 until a data point's index within its series is known.
		/// </summary>
		internal int PointIndex = -1;

		// New internal object
		internal ObjectInfo()
		{
		}


		// Copy all properties into a new object
		internal ObjectInfo Clone()
		{
			// Fields are assigned directly, so the copy refers to the same chart objects and hit
			// result as this record.
			ObjectInfo copy = new ObjectInfo();
			copy.HitAnnotation = this.HitAnnotation;
			copy.HitAxis = this.HitAxis;
			copy.AxisLabelObject = this.AxisLabelObject;
			copy.LabelAxis = this.LabelAxis;
			copy.HitChartArea = this.HitChartArea;
			copy.HitDataPoint = this.HitDataPoint;
			copy.ElementType = this.ElementType;
			copy.HitTestObject = this.HitTestObject;
            copy.HitLegend = this.HitLegend;
            copy.HitLegendItem = this.HitLegendItem;
            copy.PointIndex = this.PointIndex;
			copy.HitSeries = this.HitSeries;
			copy.HitTitle = this.HitTitle;
			return copy;
		}

		// Compare two properties
		internal bool IsEquivalentTo(ObjectInfo obj)
		{
			// Fields are compared with ==, so records match only when they refer to the same
			// objects. HitTestObject is not compared this way; it is handled below.
			bool flag = true;
			flag = flag && obj.HitAnnotation == this.HitAnnotation;
			flag = flag && obj.HitAxis == this.HitAxis;
			flag = flag && obj.AxisLabelObject == this.AxisLabelObject;
			flag = flag && obj.LabelAxis == this.LabelAxis;
			flag = flag && obj.HitChartArea == this.HitChartArea;
			flag = flag && obj.HitDataPoint == this.HitDataPoint;
			flag = flag && obj.ElementType == this.ElementType;
			flag = flag && obj.HitLegend == this.HitLegend;
			flag = flag && obj.HitLegendItem == this.HitLegendItem;
			flag = flag && obj.PointIndex == this.PointIndex;
			flag = flag && obj.HitSeries == this.HitSeries;
			flag = flag && obj.HitTitle == this.HitTitle;
			// The stored hit results are compared property by property rather than by reference,
			// and only when this record holds a HitTestResult; if it holds a plain element or
			// null, HitTestObject plays no part.
			if (flag && (this.HitTestObject is Dundas.Charting.WebControl.HitTestResult))
			{
				Dundas.Charting.WebControl.HitTestResult dOne = this.HitTestObject as Dundas.Charting.WebControl.HitTestResult;
				Dundas.Charting.WebControl.HitTestResult dTwo = obj.HitTestObject as Dundas.Charting.WebControl.HitTestResult;
				if (dOne != null && dTwo != null)
				{
					flag = flag && dOne.Axis == dTwo.Axis;
					flag = flag && dOne.ChartArea == dTwo.ChartArea;
					flag = flag && dOne.ChartElementType == dTwo.ChartElementType;
					flag = flag && dOne.PointIndex == dTwo.PointIndex;
					flag = flag && dOne.Series == dTwo.Series;
					flag = flag && dOne.Object == dTwo.Object;
				}
				else 
				{
					// This record holds a HitTestResult but the other does not, so they differ.
					flag = false;
				}
			}
			return flag;
		}

		// Create context object from HitTest element
		private static ObjectInfo CreateFromObject(Object obj, Chart chart, Dundas.Charting.WebControl.HitTestResult result)
		{
			// Starts empty with ElementType Nothing; a null or unrecognised object returns it
			// unchanged.
			ObjectInfo context = new ObjectInfo();

			// ChartArea 
			if (obj != null)
			{
				// Branches are tested in order, so an object matching an earlier type never
				// reaches a later one.
				if (obj is Dundas.Charting.WebControl.ChartArea)
				{
					context.HitChartArea = (Dundas.Charting.WebControl.ChartArea)obj;
					context.ElementType = Dundas.Charting.WebControl.ContextElementType.ChartArea;
				}
				else if ((obj is Dundas.Charting.WebControl.CustomLabel || (obj is Dundas.Charting.WebControl.Label )))
				{
					// Both label kinds record their owning axis in LabelAxis and keep the label
					// itself in AxisLabelObject.
					if (obj is Dundas.Charting.WebControl.CustomLabel)
					{
						context.LabelAxis = ((Dundas.Charting.WebControl.CustomLabel)obj).GetAxis();
					}
					if (obj is Dundas.Charting.WebControl.Label)
					{
						context.LabelAxis = ((Dundas.Charting.WebControl.Label)obj).axis;
					}
					context.AxisLabelObject = obj;
					context.ElementType = Dundas.Charting.WebControl.ContextElementType.AxisLabel;
				}
				else
				{
					// Axis
					if (obj is Dundas.Charting.WebControl.Axis)
					{
						context.HitAxis = (Dundas.Charting.WebControl.Axis)obj;
						context.ElementType = Dundas.Charting.WebControl.ContextElementType.Axis;

						// Find chart area that contains specified axis
						foreach (Dundas.Charting.WebControl.ChartArea ca in chart.ChartAreas)
						{
							// Scans every area's axes to find the area that owns the hit axis;
							// break leaves only the inner loop, so the outer loop still visits the
							// remaining areas.
							foreach (Dundas.Charting.WebControl.Axis axis in ca.Axes)
							{
								if (axis == context.HitAxis)
								{
									context.HitChartArea = ca;
									break;
								}
							}
						}
					}
						// Series
					else if (obj is Dundas.Charting.WebControl.Series)
					{
						context.HitSeries = (Dundas.Charting.WebControl.Series)obj;
						context.ElementType = Dundas.Charting.WebControl.ContextElementType.Series;
						// A failed area lookup by name is swallowed, leaving HitChartArea null
						// while ElementType stays Series.
						try
						{
							context.HitChartArea = chart.ChartAreas[context.HitSeries.ChartArea];
						}
						catch {}
					}
						// Data point
					else if (obj is Dundas.Charting.WebControl.DataPoint)
					{
						// ElementType is set only once a series is found, so a point found in no
						// series leaves the record at Nothing with only HitDataPoint filled.
						context.HitDataPoint = (Dundas.Charting.WebControl.DataPoint)obj;

						// Use HitTest result                      
						if (result != null)
						{
							// The hit result already names the series and index, so no search is
							// needed.
							context.HitSeries = result.Series;
							context.PointIndex = result.PointIndex;
						}
						else
						{
							foreach (Dundas.Charting.WebControl.Series series in chart.Series)
							{
								// IndexOf gives -1 when this series does not hold the point, and
								// the loop moves on; if no series holds it, PointIndex ends at -1.
								context.PointIndex = series.Points.IndexOf(obj);
								if (context.PointIndex >= 0)
								{
									context.HitSeries = series;
									break;
								}
							}
						}

						// Chart area of the series
						if (context.HitSeries != null)
						{
							// A hit point is reported as its series, while the point itself stays
							// in HitDataPoint and PointIndex.
							context.HitChartArea = chart.ChartAreas[context.HitSeries.ChartArea];
							context.ElementType = Dundas.Charting.WebControl.ContextElementType.Series;
						}
					}
						// Legend item
					else if (obj is Dundas.Charting.WebControl.Legend || obj is Dundas.Charting.WebControl.LegendItem)
					{
						// Legend item
						if (obj is Dundas.Charting.WebControl.LegendItem)
						{							
							// A legend item also records its legend and, if it names one, its
							// series, so HasElementOf can report the series and its area as well.
							context.HitLegendItem = (Dundas.Charting.WebControl.LegendItem)obj;
							context.HitLegend = context.HitLegendItem.Legend;
							context.ElementType = Dundas.Charting.WebControl.ContextElementType.Legend;

                            // Series of the legend item
                            string seriesName = ((Dundas.Charting.WebControl.LegendItem)obj).SeriesName;
                            // An empty name means no series is looked up; a name missing from
                            // chart.Series is swallowed by the catch and leaves HitSeries null.
                            if (seriesName != String.Empty)
                            {
                                try
                                {
                                    context.HitSeries = chart.Series[seriesName];
                                }
                                catch {}
                            }
						}
                        // Legend
                        else
						{
							context.HitLegend = (Dundas.Charting.WebControl.Legend)obj;
							context.ElementType = Dundas.Charting.WebControl.ContextElementType.Legend;
						}
						
						// Chart area
						if (context.HitSeries != null)
						{
							// Only the legend item path can reach here with a series, since the
							// plain legend path sets none.
							context.HitChartArea = chart.ChartAreas[context.HitSeries.ChartArea];
						}
					}
					// Title
					else if (obj is Dundas.Charting.WebControl.Title)
					{
						context.HitTitle = (Dundas.Charting.WebControl.Title)obj;
						context.ElementType = Dundas.Charting.WebControl.ContextElementType.Title;
					}
					// Annotation
					else if (obj is Dundas.Charting.WebControl.Annotation)
					{
						context.HitAnnotation = (Dundas.Charting.WebControl.Annotation)obj;
						context.ElementType = Dundas.Charting.WebControl.ContextElementType.Annotation;
					}
				}
			}

			return context;
		}

		// Create context object from element object
		internal static ObjectInfo Get(Object element, Dundas.Charting.WebControl.Chart chart)
		{
			// HitTestObject is set here so the early return below carries the element. It is set
			// again at the end because CreateFromObject returns a new record whose HitTestObject
			// is a fresh HitTestResult.
			ObjectInfo ctx = new ObjectInfo();
			
			// Set current result
			ctx.HitTestObject = element;
			
			// A null element yields an empty record with ElementType Nothing and a null
			// HitTestObject.
			if (element != null)
			{
				// Object is HitResult
				if (element is Dundas.Charting.WebControl.HitTestResult)
				{
					// Skip empty results unless they hold a series
					if ((((Dundas.Charting.WebControl.HitTestResult)element).ChartElementType == Dundas.Charting.WebControl.ChartElementType.Nothing) &&
						(!(((Dundas.Charting.WebControl.HitTestResult)element).Object is Dundas.Charting.WebControl.Series)))
					{
						// A result that hit nothing is returned empty, except when its Object is a
						// Series, which is then mapped like any other series hit.
						return ctx;
					}

					// Create context object
					ctx = CreateFromObject(((Dundas.Charting.WebControl.HitTestResult)element).Object, chart, (Dundas.Charting.WebControl.HitTestResult)element);
				}
				else
				{
					// Create context object
					ctx = CreateFromObject(element, chart, null);
				}

				// Set context object pararameters from HitTest result
				if (element is Dundas.Charting.WebControl.HitTestResult && ctx.ElementType == Dundas.Charting.WebControl.ContextElementType.Nothing)
				{
					// Second pass for results whose Object could not be mapped: the chart element
					// type picks a related object to map instead.
					Dundas.Charting.WebControl.HitTestResult result = (Dundas.Charting.WebControl.HitTestResult)element;
					switch (result.ChartElementType)
					{
						// These types keep what the first pass produced, even if it is still
						// Nothing; so does any type not listed in this switch.
						case Dundas.Charting.WebControl.ChartElementType.Axis:
						case Dundas.Charting.WebControl.ChartElementType.PlottingArea:
						case Dundas.Charting.WebControl.ChartElementType.LegendArea:
						case Dundas.Charting.WebControl.ChartElementType.LegendItem:
						case Dundas.Charting.WebControl.ChartElementType.Title:
						case Dundas.Charting.WebControl.ChartElementType.Toolbar:
							// Already parsed
							break;
						// Strip and grid lines map to the chart area of the result's axis, so
						// ElementType becomes ChartArea.
						case Dundas.Charting.WebControl.ChartElementType.StripLines:
						case Dundas.Charting.WebControl.ChartElementType.GridLines:
							ctx = CreateFromObject(result.Axis.chartArea, chart, result);
							break;
						// Axis titles and tick marks map to the axis, which also looks up its
						// chart area.
						case Dundas.Charting.WebControl.ChartElementType.AxisTitle:
						case Dundas.Charting.WebControl.ChartElementType.TickMarks:
							ctx = CreateFromObject(result.Axis, chart, result);
							break;
						// Labels retry with result.Object, the same object the first pass was
						// given.
						case Dundas.Charting.WebControl.ChartElementType.AxisLabelImage:
						case Dundas.Charting.WebControl.ChartElementType.AxisLabels:
							ctx = CreateFromObject(result.Object, chart, result);
							break;
						// Points and point labels map to the result's series, giving ElementType
						// Series and the area named by the series; HitDataPoint stays null on this
						// path.
						case Dundas.Charting.WebControl.ChartElementType.DataPointLabel:
						case Dundas.Charting.WebControl.ChartElementType.DataPoint:
							ctx = CreateFromObject(result.Series, chart, result);
							break;
					}
				}
			}

			// Set token object
			ctx.HitTestObject = element;
		
			// Return result
			return ctx;
		}

		// Context element object
		internal object GetElement()
		{
			// Object to return
			object obj = null;

			// Parse according to element type
			switch (ElementType)
			{
				// Returns the field matching ElementType; Nothing and any unlisted type give null.
				// An axis label returns the label object, not its axis.
				case Dundas.Charting.WebControl.ContextElementType.ChartArea:
					obj = this.HitChartArea;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Series:
					obj = this.HitSeries;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Axis:
					obj = this.HitAxis;
					break;
				case Dundas.Charting.WebControl.ContextElementType.AxisLabel:
					obj = this.AxisLabelObject;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Title:
					obj = this.HitTitle;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Annotation:
					obj = this.HitAnnotation;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Legend:
					obj = this.HitLegend;
					break;
			}

			// Return object
			return obj;
		}

		// Get axis object or null
		internal Dundas.Charting.WebControl.Axis GetAxis2()
		{
			// Regular axis
			if (HitAxis != null)
			{
				// HitAxis wins when both are set; a label hit sets only LabelAxis, so the label's
				// axis is returned.
				return HitAxis;
			}

			// Axis label
			else if (LabelAxis != null)
			{
				return LabelAxis;
			}

			// No axis defined
			return null;
		}

		// Context element object
		internal Object GetElementObject()
		{
			// Parse according to element type
			switch (ElementType)
			{
				// Unlike GetElement, an axis label yields its axis rather than the label; e.g. a
				// CustomLabel hit returns the axis its GetAxis() gave.
				case Dundas.Charting.WebControl.ContextElementType.AxisLabel:
					return LabelAxis;
				default:
					return GetElement();
			}
		}

		// Check element types
		internal bool HasElementOf(Dundas.Charting.WebControl.ContextElementType type)
		{
			// Object to return
			bool result = false;

			// Nothing
			if (type == Dundas.Charting.WebControl.ContextElementType.Nothing)
			{
				// Nothing never matches, even when the record holds elements.
				return false;
			}

			// Any
			if ((type & Dundas.Charting.WebControl.ContextElementType.Any) == Dundas.Charting.WebControl.ContextElementType.Any)
			{
				// When type contains every bit of Any, the answer is true without looking at the
				// fields.
				return true;
			}

			// ChartArea
			if ((type & Dundas.Charting.WebControl.ContextElementType.ChartArea) == Dundas.Charting.WebControl.ContextElementType.ChartArea)
			{
				// Each requested flag checks its own field for null rather than ElementType, and
				// the checks are ORed; e.g. a data point hit sets HitSeries and HitChartArea, so
				// asking for ChartArea returns true although ElementType is Series.
				result = result || this.HitChartArea != null;
			}

			// Axis
			if ((type & Dundas.Charting.WebControl.ContextElementType.Axis) == Dundas.Charting.WebControl.ContextElementType.Axis)
			{
				result = result || this.HitAxis != null;
			}

			// AxisLabel
			if ((type & Dundas.Charting.WebControl.ContextElementType.AxisLabel) == Dundas.Charting.WebControl.ContextElementType.AxisLabel)
			{
				result = result || this.AxisLabelObject != null;
			}

			// Legend
			if ((type & Dundas.Charting.WebControl.ContextElementType.Legend) == Dundas.Charting.WebControl.ContextElementType.Legend)
			{
				// A legend item hit sets HitLegend too, so Legend covers it; HitLegendItem itself
				// is not checked.
				result = result || this.HitLegend != null;
			}

			// Series
			if ((type & Dundas.Charting.WebControl.ContextElementType.Series) == Dundas.Charting.WebControl.ContextElementType.Series)
			{
				result = result || this.HitSeries != null;
			}

			// Annotation
			if ((type & Dundas.Charting.WebControl.ContextElementType.Annotation) == Dundas.Charting.WebControl.ContextElementType.Annotation)
			{
				result = result || this.HitAnnotation != null;
			}

			// Title
			if ((type & Dundas.Charting.WebControl.ContextElementType.Title) == Dundas.Charting.WebControl.ContextElementType.Title)
			{
				result = result || this.HitTitle != null;
			}

			// Return result
			return result;
		}

		// Get element type from context
		internal Dundas.Charting.WebControl.ChartElementType GetChartElementType()
		{
			// Maps the context type to a ChartElementType; Nothing and any unlisted type give
			// Nothing.
			Dundas.Charting.WebControl.ChartElementType type = ChartElementType.Nothing;

			// Parse according to element type
			switch (ElementType)
			{
				case Dundas.Charting.WebControl.ContextElementType.ChartArea:
					type = ChartElementType.PlottingArea;
					break;
				// Series maps to DataPoint, matching how CreateFromObject folds data point hits
				// into Series.
				case Dundas.Charting.WebControl.ContextElementType.Series:
					type = ChartElementType.DataPoint;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Axis:
					type = ChartElementType.Axis;
					break;
				// An axis label reports Axis; this mapping has no separate label entry.
				case Dundas.Charting.WebControl.ContextElementType.AxisLabel:
					type = ChartElementType.Axis;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Title:
					type = ChartElementType.Title;
					break;
				case Dundas.Charting.WebControl.ContextElementType.Annotation:
					type = ChartElementType.Annotation;
					break;
				// Legend and legend item hits both report LegendArea.
				case Dundas.Charting.WebControl.ContextElementType.Legend:
					type = ChartElementType.LegendArea;
					break;
			}

			// Return chart element type
			return type;
		}

	}
}
