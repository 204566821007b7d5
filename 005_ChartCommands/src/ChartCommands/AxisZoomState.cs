/*
 * Tracks the zoom and scroll state of one chart axis across requests. It copies the axis range,
 * margin, interval settings, grouping-label sizes and label-fit results into fields, writes them
 * to the engine's zoom store with SaveZoomState, and reads them back with LoadZoomState so
 * RestoreAxisState can apply them again on the next render. ApplyStoredZoom turns a pixel
 * selection held in engine properties into a view zoom through PixelToValue, which, like
 * ConvertValueToPixels, moves the view to the stored minimum for the duration of the conversion so
 * pixels are measured from a fixed origin. Paired calls such as SetZoomOverride(true/false),
 * ApplyAutoFitLabels/RestoreLabelStyle and SaveLineColor/RestoreLineColor set temporary axis
 * settings and later put the previous ones back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;

namespace ChartCommands
{
	/// <summary>
	/// One instance per axis, holding both the persisted zoom values and the values needed to undo
	/// temporary overrides of that axis.
	/// </summary>
	internal class AxisZoomState : IDisposable
	{
		private Axis axis;
		private AreaZoomHelper area;
		/// <summary>
		/// Set when the axis state is captured and after a stored zoom is applied;
		/// RestoreViewPosition writes it back to the view.
		/// </summary>
		internal double SavedViewPosition;
		/// <summary>
		/// Axis margin at capture time; ApplyStoredZoom subtracts it from the zoom start and
		/// CurrentPositionPixel adds it to the view position.
		/// </summary>
		private double marginValue;
		private bool savedMargin;
		private bool marginOverridden;
		/// <summary>
		/// True only between SetZoomOverride(true) on a zoomed axis and the following
		/// SetZoomOverride(false), so a false call without a prior override changes nothing.
		/// </summary>
		private bool zoomOverrideActive;
		private bool savedLabelsAutoFit;
		/// <summary>
		/// Set by ApplyLabelFit and persisted, so RestoreAxisState can fix the same label font,
		/// angle and offset on a later render.
		/// </summary>
		private bool labelsFitApplied;
		private LabelsAutoFitStyle savedAutoFitStyle;
		/// <summary>
		/// Guards ApplyAutoFitLabels against saving twice, which would record the temporary style
		/// as the original.
		/// </summary>
		private bool labelStyleSaved;
		private int labelAngle;
		private bool offsetLabels;
		private int savedFontAngle;
		private bool savedOffsetLabels;
		/// <summary>
		/// Set only by LoadZoomState; ApplyStoredZoom captures the live range instead when it is
		/// false.
		/// </summary>
		private bool stateLoaded;
		private float totalGroupingLabelsSize;
		private float[] groupingLabelSizes;
		private float totalGroupingLabelsAdjustment;
		private float labelSize;
		/// <summary>
		/// minimum and maximum are the data range inside the margin, while the view pair includes
		/// the margin; all four stay NaN until captured or loaded.
		/// </summary>
		private double maximum = double.NaN;
		private double minimum = double.NaN;
		private double maximumView = double.NaN;
		private double minimumView = double.NaN;
		private double savedMaximum = double.NaN;
		private double savedMinimum = double.NaN;
		private Rectangle scrollBarPosition = Rectangle.Empty;
		/// <summary>
		/// Interval settings persisted with the zoom state and applied by RestoreAxisState and
		/// CaptureIntervalsFromChart.
		/// </summary>
		private IntervalList labelIntervals = new IntervalList();
		private IntervalList majorGridIntervals = new IntervalList();
		private IntervalList minorGridIntervals = new IntervalList();
		private IntervalList majorTickMarkIntervals = new IntervalList();
		private IntervalList minorTickMarkIntervals = new IntervalList();
		/// <summary>
		/// Snapshot taken by CaptureSnapshots after the stored state is applied; RestoreSnapshots
		/// writes these values back.
		/// </summary>
		private IntervalList viewLabelIntervals = new IntervalList();
		private IntervalList viewMajorGridIntervals = new IntervalList();
		private IntervalList viewMinorGridIntervals = new IntervalList();
		private IntervalList viewMajorTickMarkIntervals = new IntervalList();
		private IntervalList viewMinorTickMarkIntervals = new IntervalList();
		private float fontSize = 8f;
		/// <summary>
		/// Default until ApplyAutoFitLabels records the axis font; Dispose frees it unless the axis
		/// still uses it.
		/// </summary>
		private Font savedFont = new Font(ChartPicture.GetDefaultFontFamilyName(), 8.25f);
		private Color savedLineColor = Color.Empty;

		internal AxisZoomState(Axis axis, AreaZoomHelper areaZoom)
		{
			this.axis = axis;
			this.area = areaZoom;
		}

		internal Axis Axis
		{
			get
			{
				return this.axis;
			}
		}

		internal AxisPosition AxisPosition
		{
			get
			{
				return this.Axis.AxisPosition;
			}
		}

		/// <summary>
		/// Bottom and Top axes count as horizontal; Left and Right as vertical.
		/// </summary>
		internal AxisSection Section
		{
			get
			{
				AxisPosition apos = this.Axis.AxisPosition;
				if (apos == AxisPosition.Bottom || apos == AxisPosition.Top)
				{
					return AxisSection.Horizontal;
				}
				return AxisSection.Vertical;
			}
		}

		/// <summary>
		/// One of two fixed suffixes chosen by section and appended to engine property keys, so the
		/// horizontal and vertical axes of an area store separate values.
		/// </summary>
		internal string ParamSuffix
		{
			get
			{
				if (this.Section == AxisSection.Horizontal)
				{
					return StringDecoder.Decode("ᒖᓑ");
				}
				return StringDecoder.Decode("ᒖᓟ");
			}
		}

		/// <summary>
		/// Pixel distance between minimumView and maximumView at the current view; if minimumView
		/// maps to 400 and maximumView to 100, the result is 300. Returns 0 when either conversion
		/// yields NaN.
		/// </summary>
		internal int FullRangePixels
		{
			get
			{
				double num = this.axis.ValueToPixelPosition(this.minimumView);
				double num2 = this.axis.ValueToPixelPosition(this.maximumView);
				if (double.IsNaN(num) || double.IsNaN(num2))
				{
					return 0;
				}
				return (int)Math.Abs(Math.Round(num - num2));
			}
		}

		/// <summary>
		/// While zoomed a page is 98% of the view size, so consecutive pages overlap by 2%; a view
		/// size of 50 gives pages of 49.
		/// </summary>
		internal double PageSize
		{
			get
			{
				if (this.IsZoomed)
				{
					return this.axis.View.GetViewSize() * 0.98;
				}
				else
				{
					return this.axis.View.GetViewSize();
				}
			}
		}

		/// <summary>
		/// Pixel offset of the margin-adjusted view start from the stored minimum.
		/// </summary>
		internal int CurrentPositionPixel
		{
			get
			{
				return this.ConvertValueToPixels(this.Axis.View.Position + this.marginValue);
			}
		}

		internal int ViewEndPixel
		{
			get
			{
				return this.ConvertValueToPixels(this.minimum + this.Axis.View.GetViewSize());
			}
		}

		internal int PageEndPixel
		{
			get
			{
				return this.ConvertValueToPixels(this.minimum + this.PageSize);
			}
		}

		/// <summary>
		/// Rounded pixel gap between the plot area edge and the saved chart bounds on the side the
		/// axis sits on: bottom for X, top for X2, left for Y, right for Y2. Other axis names give
		/// 0.
		/// </summary>
		internal int CrossAxisOffset
		{
			get
			{
				switch (this.axis.axisName)
				{
					case AxisName.X:
					{
						RectangleF bounds = this.area.GetAreaPosition();
						return (int)Math.Round((double) (bounds.Bottom - this.area.GetSavedChartBounds().Bottom));
					}
					case AxisName.X2:
					{
						RectangleF bounds = this.area.GetSavedChartBounds();
						return (int)Math.Round((double) (bounds.Top - this.area.GetAreaPosition().Top));
					}
					case AxisName.Y:
					{
						RectangleF bounds = this.area.GetAreaPosition();
						return (int)Math.Round((double) (bounds.Left - this.area.GetSavedChartBounds().Left));
					}
					case AxisName.Y2:
					{
						RectangleF bounds = this.area.GetSavedChartBounds();
						return (int)Math.Round((double) (bounds.Right - this.area.GetAreaPosition().Right));
					}
					default:
					{
						return 0;
					}
				}
			}
		}

		internal Rectangle ScrollBarPosition
		{
			get
			{
				return this.scrollBarPosition;
			}
		}

		/// <summary>
		/// True when the cursor bound to this axis allows user interaction or selection; CursorX is
		/// checked before CursorY.
		/// </summary>
		internal bool IsCursorInteractive
		{
			get
			{
				if (this.Area.GetArea().CursorX.GetAxis() == this.Axis)
				{
					return (this.Area.GetArea().CursorX.UserEnabled || this.Area.GetArea().CursorX.UserSelection);
				}
				return (this.Area.GetArea().CursorY.GetAxis() == this.Axis && (this.Area.GetArea().CursorY.UserEnabled || this.Area.GetArea().CursorY.UserSelection));
			}
		}

		internal bool IsZoomed
		{
			get
			{
				return this.axis.View.IsZoomed;
			}
		}

		internal double Range
		{
			get
			{
				return (this.maximumView - this.minimumView);
			}
		}

		internal double MinimumValue
		{
			get
			{
				return this.minimum;
			}
		}

		internal double MaximumValue
		{
			get
			{
				return this.maximum;
			}
		}

		/// <summary>
		/// Ceiling of Range over PageSize; a range of 100 with pages of 49 gives 100/49 ≈ 2.04, so
		/// 3 pages.
		/// </summary>
		internal int PageCount
		{
			get
			{
				if (this.IsZoomed)
				{
					return (int)Math.Ceiling(this.Range / this.PageSize);
				}
				else
				{
					return 1;
				}
			}
		}

		/// <summary>
		/// Truncated page index; position 60 with minimumView 0 and page size 49 gives page 1.
		/// </summary>
		internal int CurrentPage
		{
			get
			{
				if (this.axis.View.IsZoomed)
				{
					return (int)((this.axis.View.Position - this.minimumView) / this.PageSize);
				}
				return 0;
			}
		}

		/// <summary>
		/// Has no effect unless zoomed; page 2 with minimumView 0 and page size 49 moves the view
		/// to 98.
		/// </summary>
		internal void SetPage(int pageNumber)
		{
			if (this.axis.View.IsZoomed)
			{
				this.axis.View.Position = this.minimumView + this.PageSize * pageNumber;
			}
		}

		/// <summary>
		/// X and Y are primary; every other axis name counts as secondary.
		/// </summary>
		internal AxisType AxisType
		{
			get
			{
				if (this.axis.axisName == AxisName.X || this.axis.axisName == AxisName.Y)
				{
					return AxisType.Primary;
				}
				return AxisType.Secondary;
			}
		}

		internal AreaZoomHelper Area
		{
			get
			{
				return this.area;
			}
		}

		internal PropertyBag Properties
		{
			get
			{
				return this.area.GetEngine();
			}
		}

		/// <summary>
		/// Moves the view to the stored minimum so both conversions share a fixed scroll origin,
		/// then returns the distance from the minimum to pos. The sign is set so the distance grows
		/// rightward on horizontal axes and upward on vertical ones, where pixel y falls as values
		/// rise, and it is flipped for reversed axes. With a horizontal, non-reversed axis, minimum
		/// at 50 px and pos at 170 px, the result is 120. The finally block restores the view
		/// position even when a conversion throws.
		/// </summary>
		internal int ConvertValueToPixels(double pos)
		{
			double position = this.Axis.View.Position;
			try
			{
				this.Axis.View.Position = this.minimum;
				double num2 = this.axis.ValueToPixelPosition(this.minimum);
				double num3 = this.axis.ValueToPixelPosition(pos);
				if (this.Axis.AxisPosition == AxisPosition.Bottom || this.Axis.AxisPosition == AxisPosition.Top)
				{
					if (this.Axis.Reverse)
					{
						return (int)Math.Round(num2 - num3);
					}
					return (int)Math.Round(num3 - num2);
				}
				if (this.Axis.Reverse)
				{
					return (int)Math.Round(num3 - num2);
				}
				return (int)Math.Round(num2 - num3);
			}
			finally
			{
				this.Axis.View.Position = position;
			}
		}

		/// <summary>
		/// Inverse of ConvertValueToPixels: applies the offset to the rounded pixel of the minimum
		/// in the same direction, then converts back. For a vertical, non-reversed axis with the
		/// minimum at 400 px, offset 100 becomes pixel 300. The view position is restored in
		/// finally.
		/// </summary>
		internal double PixelToValue(int pixelPosition)
		{
			double position = this.Axis.View.Position;
			try
			{
				this.Axis.View.Position = this.minimum;
				int num = (int)Math.Round(this.axis.ValueToPixelPosition(this.minimum));
				int num2 = pixelPosition;
				if (this.Axis.AxisPosition == AxisPosition.Left || this.Axis.AxisPosition == AxisPosition.Right)
				{
					if (this.Axis.Reverse)
					{
						num2 = num + pixelPosition;
					}
					else
					{
						num2 = num - pixelPosition;
					}
				}
				else if (this.Axis.Reverse)
				{
					num2 = num - pixelPosition;
				}
				else
				{
					num2 = num + pixelPosition;
				}
				return this.axis.PixelPositionToValue(num2, false);
			}
			finally
			{
				this.Axis.View.Position = position;
			}
		}

		/// <summary>
		/// Applies a selection stored in engine properties as start and end pixel offsets, keyed
		/// with ParamSuffix. Secondary axes are skipped, and the work runs only while the current
		/// view size is below the axis span Maximum − Minimum.
		/// </summary>
		internal void ApplyStoredZoom()
		{
			if (this.AxisType == AxisType.Secondary)
			{
				return;
			}

			if (!this.stateLoaded)
			{
				this.CaptureAxisRange();
			}

			// Calculate new view size
			if (this.axis.View.GetCurrentViewSize() < (this.axis.Maximum - this.axis.Minimum))
			{
				string suffix = this.ParamSuffix;
				double double1 = ChartRenderingHelper.ParseDoubleOrNaN((string)this.area.GetEngine()[StringDecoder.Decode("ᓜᓎᓕᒖᓜᓝᓊᓛᓝᒖᓙᓡ") + suffix]);
				double double2 = ChartRenderingHelper.ParseDoubleOrNaN((string)this.area.GetEngine()[StringDecoder.Decode("ᓜᓎᓕᒖᓎᓗᓍᒖᓙᓡ") + suffix]);
				// Negative offsets are clamped to 0; NaN values are left for the check below.
				if (!double.IsNaN(double1) && double1 < 0)
				{
					double1 = 0;
				}
				if (!double.IsNaN(double2) && double2 < 0)
				{
					double2 = 0;
				}

				// Orders the offsets so the first is the start.
				if (double2 < double1)
				{
					double temp = double2;
					double2 = double1;
					double1 = temp;
				}

				if (!double.IsNaN(double1) && !double.IsNaN(double2) &&
					double1 >= 0 && double2 > 0)
				{
					// Conversion direction can invert the order on reversed axes, hence the second
					// swap below.
					double axisValue1 = this.PixelToValue((int)double1);
					double axisValue2 = this.PixelToValue((int)double2);
					if (!double.IsNaN(axisValue1) && !double.IsNaN(axisValue2))
					{
						if (axisValue1 > axisValue2)
						{
							double tmp = axisValue2;
							axisValue2 = axisValue1;
							axisValue1 = tmp;
						}

						// Kept to detect whether ZoomInternal actually changed the view size.
						double prevSize = this.Axis.View.Size;
						axisValue1 = this.RoundToInterval(axisValue1);
						axisValue2 = this.RoundToInterval(axisValue2);
						// On an indexed X axis, rounding can collapse a non-empty pixel selection
						// to one index; the range is widened by one point, downward when the start
						// exceeds 1, else upward. Both rounding to 3 gives 2..3; both rounding to
						// 1 gives 1..2.
						if (this.axis.axisName == AxisName.X && ((ChartElement)this.Area.GetArea()).IndexedSeries((string[])this.Area.GetArea().seriesNames.ToArray(typeof(string))) && axisValue1 == axisValue2 && double1 != double2)
						{
							if (axisValue1 > 1)
							{
								axisValue1--;
							}
							else
							{
								axisValue2++;
							}
						}

						// Zero-width selections are ignored.
						if (axisValue2 > axisValue1)
						{
							double fixedPosition = axisValue1;
							// Shifting the start left by the margin keeps it consistent with
							// CurrentPositionPixel, which adds the margin back.
							if (this.marginValue > 0)
							{
								fixedPosition -= this.marginValue;
							}
							this.Axis.View.ZoomInternal(fixedPosition, axisValue2 - axisValue1, DateTimeIntervalType.Number, true, true);

							// A changed size flags the engine with ViewChanged; otherwise only the
							// position is recorded and a script, formatted with the area's client
							// id, is sent to the client.
							if (prevSize != this.Axis.View.Size)
							{
								this.SavedViewPosition = this.Axis.View.Position;
								this.area.GetEngine().ViewChanged = true;
							}
							else
							{
								this.SavedViewPosition = this.Axis.View.Position;
								string scriptToExecute = String.Format(StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗᓤᒙᓦᒸᓋᓓᒗᓌᓊᓗᓌᓎᓕᒼᓎᓕᓎᓌᓝᓒᓘᓗᒑᒒᒤ"), this.area.GetClientIdForArea(this.area.GetArea()));
								this.Area.GetChart().CallbackManager.ExecuteClientScript(scriptToExecute);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Pixels per axis unit; 300 pixels over a range of 60 gives 5.
		/// </summary>
		internal double PixelRatio()
		{
			return (double)this.FullRangePixels / this.Range;
		}

		/// <summary>
		/// Reads back the values SaveZoomState wrote, apart from the pixel ratio and suffix, only
		/// when the stored AxisSaved flag is true; otherwise returns false and changes nothing.
		/// Each cast expects the type SaveZoomState stored.
		/// </summary>
		internal bool LoadZoomState()
		{
			if (this.Properties.GetZoomValue(this.axis, ZoomFields.AxisSaved) != null && (bool)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisSaved))
			{
				this.axis.View.Position = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.ViewPosition);
				this.axis.View.Size = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.ViewSize);
				this.axis.View.SizeType = (DateTimeIntervalType)Enum.Parse(typeof(DateTimeIntervalType), (string)this.Properties.GetZoomValue(this.axis, ZoomFields.ViewSizeType));
				this.axis.View.dataStates = (ArrayList)this.Properties.GetZoomValue(this.axis, ZoomFields.ViewDataState);
				this.scrollBarPosition = ChartRenderingHelper.ParseRectangle((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisScrollBarPosition));
				this.fontSize = (float)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisFontSize);
				this.labelAngle = (int)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisFontAngle);
				this.offsetLabels = (bool)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisOffsetLabelsFlag);
				this.labelsFitApplied = (bool)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisLabelAutoFit);
				this.marginValue = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMargin);
				this.minimum = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMinimum);
				this.maximum = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMaximum);
				this.minimumView = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMinimumView);
				this.maximumView = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMaximumView);
				this.labelIntervals = IntervalList.Parse((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisLabelIntervals));
				this.majorGridIntervals = IntervalList.Parse((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMajorGridIntervals));
				this.majorTickMarkIntervals = IntervalList.Parse((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMajorTickMarkIntervals));
				this.minorGridIntervals = IntervalList.Parse((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMinorGridIntervals));
				this.minorTickMarkIntervals = IntervalList.Parse((string)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMinorTickMarkIntervals));
				this.groupingLabelSizes = (float[])this.Properties.GetZoomValue(this.axis, ZoomFields.AxisGroupingLabelsSizes);
				this.totalGroupingLabelsSize = (float)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisGroupingTotalLabelsSize);
				this.totalGroupingLabelsAdjustment = (float)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisGroupingTotalLabelsAdjustment);
				this.labelSize = (float)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisLabelSize);
				this.stateLoaded = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the view and all captured fields to the engine's zoom store; AxisSaved is written
		/// last and is the flag LoadZoomState checks.
		/// </summary>
		internal void SaveZoomState()
		{
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisScrollBarPosition, ChartRenderingHelper.RectangleToString(this.scrollBarPosition));
			this.Properties.SetZoomValue(this.axis, ZoomFields.ViewPosition, this.axis.View.Position);
			this.Properties.SetZoomValue(this.axis, ZoomFields.ViewSize, this.axis.View.Size);
			this.Properties.SetZoomValue(this.axis, ZoomFields.ViewSizeType, this.axis.View.SizeType.ToString());
			// Ensures a zoomed axis has a data state before it is stored, saving one only when
			// none exists.
			if (this.axis.View.IsZoomed)
			{
				if (this.axis.GetDataStates() == null || this.axis.GetDataStates().Count == 0)
				{
					this.axis.View.SaveDataState();
				}
			}
			this.Properties.SetZoomValue(this.axis, ZoomFields.ViewDataState, this.axis.View.dataStates);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisLabelAutoFit, this.labelsFitApplied);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisFontAngle, this.labelAngle);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisFontSize, this.fontSize);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisOffsetLabelsFlag, this.offsetLabels);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMargin, this.marginValue);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMaximum, this.maximum);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMinimum, this.minimum);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMaximumView, this.maximumView);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMinimumView, this.minimumView);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisLabelIntervals, this.labelIntervals.ToString());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMajorGridIntervals, this.majorGridIntervals.ToString());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMajorTickMarkIntervals, this.majorTickMarkIntervals.ToString());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMinorGridIntervals, this.minorGridIntervals.ToString());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisMinorTickMarkIntervals, this.minorTickMarkIntervals.ToString());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisPixelValueRatio, this.PixelRatio());
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisParamSuffix, this.ParamSuffix);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisGroupingLabelsSizes, this.groupingLabelSizes);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisGroupingTotalLabelsSize, this.totalGroupingLabelsSize);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisGroupingTotalLabelsAdjustment, this.totalGroupingLabelsAdjustment);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisLabelSize, this.labelSize);
			this.Properties.SetZoomValue(this.axis, ZoomFields.AxisSaved, true);
		}

		/// <summary>
		/// When state was loaded and the axis is zoomed, disables the margin and sets Minimum and
		/// Maximum to the stored view bounds, which already include the margin, so the same extent
		/// is shown. Fixed grouping-label sizes make later renders reuse the stored label layout,
		/// and CaptureSnapshots runs after these settings so RestoreSnapshots returns to them. The
		/// axis line is made transparent in every case.
		/// </summary>
		internal void RestoreAxisState()
		{
			if (this.stateLoaded && this.IsZoomed)
			{
				this.axis.Margin = false;
				this.labelIntervals.Apply(this.axis.labelStyle);
				this.majorGridIntervals.Apply(this.axis.majorGrid);
				this.majorTickMarkIntervals.Apply(this.axis.majorTickMark);
				this.minorGridIntervals.Apply(this.axis.minorGrid);
				this.minorTickMarkIntervals.Apply(this.axis.minorTickMark);
				this.axis.fixedGroupingLabelSizes = this.groupingLabelSizes;
				this.axis.fixedTotalGroupingLabelsAdjustment = this.totalGroupingLabelsAdjustment;
				this.axis.fixedTotalGroupingLabelsSize = this.totalGroupingLabelsSize;
				this.axis.fixedLabelSize = this.labelSize;
				this.axis.Minimum = this.minimumView;
				this.axis.Maximum = this.maximumView;
				CaptureSnapshots();
				// Reapplies the stored label fit with auto-fit turned off so labels keep the size
				// they had before zooming.
				if (this.labelsFitApplied)
				{
					this.axis.LabelsAutoFit = false;
					this.axis.labelStyle.Font = new Font(this.axis.labelStyle.Font.FontFamily, this.fontSize, this.axis.labelStyle.Font.Style);
					// Angles outside -90..90 are not applied.
					if (this.labelAngle >= -90 && this.labelAngle <= 90)
					{
						this.axis.labelStyle.FontAngle = this.labelAngle;
					}
					this.axis.labelStyle.OffsetLabels = this.offsetLabels;
				}
			}
			this.axis.LineColor = Color.Transparent;
		}

		/// <summary>
		/// While zoomed, stores the view position, its pixel offset and the ratio of full-range
		/// pixels to that offset under suffixed engine keys. It then overwrites the two selection
		/// keys that ApplyStoredZoom reads with a fixed value.
		/// </summary>
		internal void SaveViewToProperties()
		{
			if (!this.IsZoomed)
			{
				return;
			}
			double num = this.FullRangePixels / ((double) this.CurrentPositionPixel);
			string suffix = this.ParamSuffix;
			this.area.GetEngine()[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗ") + suffix] = this.Axis.View.Position.ToString(CultureInfo.InvariantCulture);
			this.area.GetEngine()[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒖᓙᓡ") + suffix] = this.CurrentPositionPixel.ToString(CultureInfo.InvariantCulture);
			this.area.GetEngine()[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒖᓌᓘᓎᓏ") + suffix] = num.ToString(CultureInfo.InvariantCulture);
			this.area.GetEngine()[StringDecoder.Decode("ᓜᓎᓕᒖᓜᓝᓊᓛᓝᒖᓙᓡ") + suffix] = StringDecoder.Decode("ᒖᒚ");
			this.area.GetEngine()[StringDecoder.Decode("ᓜᓎᓕᒖᓎᓗᓍᒖᓙᓡ") + suffix] = StringDecoder.Decode("ᒖᒚ");
		}

		/// <summary>
		/// On X axes, values are rounded to whole numbers only when the area's series are indexed.
		/// Elsewhere the step is 1% of the view size, or of the full span when not zoomed. Values
		/// strictly between -1 and 1 keep floor(-log10(step)) decimals, limited to 0..15, so step
		/// 0.004 gives 2 decimals and 0.4567 becomes 0.46. Other values snap to a multiple of the
		/// rounded step: a step of 2.6 rounds to 3, and 17.2 becomes 18. A step rounding to 0
		/// leaves the value unchanged.
		/// </summary>
		internal double RoundToInterval(double axisValue)
		{
			if (this.axis.axisName == AxisName.X || this.axis.axisName == AxisName.X2)
			{
				if (((ChartElement)this.Area.GetArea()).IndexedSeries((string[])this.Area.GetArea().seriesNames.ToArray(typeof(string))))
				{
					return Math.Round(axisValue);
				}
				return axisValue;
			}
			double length = (this.axis.View.IsZoomed ? this.axis.View.GetViewSize() : this.axis.Maximum - this.axis.Minimum) / 100;
			if (axisValue < 1 && axisValue > -1)
			{
				double accuracy = -Math.Log10(length);
				int digits = Math.Max(0, Math.Min(15, (int)accuracy));
				return Math.Round(axisValue, digits);
			}
			double tickSize = Math.Round(length);
			if (tickSize > 0)
			{
				return Math.Round(axisValue / tickSize) * tickSize;
			}
			return axisValue;
		}

		/// <summary>
		/// Returns the area cursor bound to this axis, checking CursorX first, or null when neither
		/// is.
		/// </summary>
		internal Cursor FindOwningCursor()
		{
			if (this.axis.chartArea.CursorX.GetAxis() == this.axis)
			{
				return this.axis.chartArea.CursorX;
			}
			if (this.axis.chartArea.CursorY.GetAxis() == this.axis)
			{
				return this.axis.chartArea.CursorY;
			}
			return null;
		}

		/// <summary>
		/// true saves the margin and range, and only on a zoomed axis replaces them with the stored
		/// view bounds and marks the override active. false restores the saved values only if an
		/// override is active. Calls must alternate, because a second true call would record the
		/// overridden values as originals.
		/// </summary>
		internal void SetZoomOverride(bool zooming)
		{
			if (zooming)
			{
				this.savedMargin = this.axis.Margin;
				this.savedMaximum = this.axis.Maximum;
				this.savedMinimum = this.axis.Minimum;
				if (this.axis.View.IsZoomed)
				{
					this.axis.Margin = false;
					this.axis.Maximum = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMaximumView);
					this.axis.Minimum = (double)this.Properties.GetZoomValue(this.axis, ZoomFields.AxisMinimumView);
					this.zoomOverrideActive = true;
					return;
				}
			}
			else if (this.zoomOverrideActive)
			{
				this.axis.Margin = this.savedMargin;
				this.axis.Maximum = this.savedMaximum;
				this.axis.Minimum = this.savedMinimum;
				this.zoomOverrideActive = false;
			}
		}

		/// <summary>
		/// Records the label settings once. If auto-fit is on and the axis is zoomed, it narrows
		/// the auto-fit style to whichever of DecreaseFont, LabelsAngleStep90 and OffsetLabels were
		/// set. labelStyleSaved is set only in that branch, so otherwise a later call records
		/// again. zoomInProgress is set in every case.
		/// </summary>
		internal void ApplyAutoFitLabels()
		{
			if (this.labelStyleSaved)
			{
				return;
			}
			this.savedLabelsAutoFit = this.axis.LabelsAutoFit;
			this.savedAutoFitStyle = this.axis.LabelsAutoFitStyle;
			this.savedFont = this.axis.LabelStyle.Font;
			this.savedOffsetLabels = this.axis.LabelStyle.OffsetLabels;
			this.savedFontAngle = this.axis.LabelStyle.FontAngle;
			if (this.axis.LabelsAutoFit && this.IsZoomed)
			{
				LabelsAutoFitStyle tempStyle = LabelsAutoFitStyle.None;
				if ((this.savedAutoFitStyle & LabelsAutoFitStyle.DecreaseFont) ==
					LabelsAutoFitStyle.DecreaseFont)
				{
					tempStyle |= LabelsAutoFitStyle.DecreaseFont;
				}
				if ((this.savedAutoFitStyle & LabelsAutoFitStyle.LabelsAngleStep90) ==
					LabelsAutoFitStyle.LabelsAngleStep90)
				{
					tempStyle |= LabelsAutoFitStyle.LabelsAngleStep90;
				}
				if ((this.savedAutoFitStyle & LabelsAutoFitStyle.OffsetLabels) ==
					LabelsAutoFitStyle.OffsetLabels)
				{
					tempStyle |= LabelsAutoFitStyle.OffsetLabels;
				}
				this.axis.LabelsAutoFitStyle = tempStyle;
				this.labelStyleSaved = true;
			}
			this.Axis.View.zoomInProgress = true;
		}

		/// <summary>
		/// Puts back the recorded label settings only if ApplyAutoFitLabels recorded them;
		/// zoomInProgress is cleared in every case.
		/// </summary>
		internal void RestoreLabelStyle()
		{
			if (this.labelStyleSaved)
			{
				this.axis.LabelStyle.Font = this.savedFont;
				this.axis.LabelStyle.OffsetLabels = this.savedOffsetLabels;
				this.axis.LabelStyle.FontAngle = this.savedFontAngle;
				this.axis.LabelsAutoFitStyle = this.savedAutoFitStyle;
				this.axis.LabelsAutoFit = this.savedLabelsAutoFit;
				this.labelStyleSaved = false;
			}
			this.Axis.View.zoomInProgress = false;
		}

		internal void SaveLineColor()
		{
			this.savedLineColor = this.axis.LineColor;
		}

		internal void RestoreLineColor()
		{
			this.axis.LineColor = this.savedLineColor;
		}

		/// <summary>
		/// With Minimum 0, Maximum 100 and margin 5, minimum becomes 5, maximum 95, and the view
		/// bounds 0..100.
		/// </summary>
		internal void CaptureAxisRange()
		{
			this.marginValue = this.axis.marginValue;
			this.maximum = this.axis.Maximum - this.axis.marginValue;
			this.minimum = this.axis.Minimum + this.axis.marginValue;
			this.maximumView = this.axis.Maximum;
			this.minimumView = this.axis.Minimum;
		}

		/// <summary>
		/// Records the range, intervals and computed label layout, and copies the layout into the
		/// axis's fixed fields so later renders reuse it. When zoomed, the scroll bar's relative
		/// position is scaled to chart pixels. The auto-fit angle, offset flag and font size
		/// recorded here are what ApplyLabelFit uses.
		/// </summary>
		internal void CaptureAxisState()
		{
			this.CaptureAxisRange();
			this.labelIntervals.Capture(this.axis.LabelStyle);
			this.majorGridIntervals.Capture(this.axis.MajorGrid);
			this.minorGridIntervals.Capture(this.axis.MinorGrid);
			this.majorTickMarkIntervals.Capture(this.axis.MajorTickMark);
			this.minorTickMarkIntervals.Capture(this.axis.MinorTickMark);
			this.groupingLabelSizes = this.axis.groupingLabelSizes;
			this.totalGroupingLabelsSize = this.axis.totalGroupingLabelsSize;
			this.totalGroupingLabelsAdjustment = this.axis.totalGroupingLabelsAdjustment;
			this.labelSize = this.axis.labelSize;
			this.axis.fixedGroupingLabelSizes = this.groupingLabelSizes;
			this.axis.fixedTotalGroupingLabelsAdjustment = this.totalGroupingLabelsAdjustment;
			this.axis.fixedTotalGroupingLabelsSize = this.totalGroupingLabelsSize;
			this.axis.fixedLabelSize = this.labelSize;
			this.axis.LineColor = Color.Transparent;
			if (this.IsZoomed)
			{
				this.scrollBarPosition = Rectangle.Round(ChartRenderingHelper.ScaleRectangleF(this.area.GetChartBounds(), this.axis.ScrollBar.GetRelativePosition()));
			}
			this.SavedViewPosition = this.axis.View.Position;
			this.offsetLabels = (this.axis.autoLabelOffset > 0);
			this.labelAngle = this.axis.autoLabelAngle;
			if (this.axis.autoLabelFont != null)
			{
				this.fontSize = this.axis.autoLabelFont.Size;
			}
			else
			{
				this.fontSize = this.axis.LabelStyle.Font.Size;
			}
		}

		/// <summary>
		/// Fixes the labels at the auto-fit results captured by CaptureAxisState and records that
		/// it did, so the fit is persisted.
		/// </summary>
		internal void ApplyLabelFit()
		{
			if (this.IsZoomed && this.axis.LabelsAutoFit)
			{
				this.labelsFitApplied = true;
				this.axis.LabelsAutoFit = false;
				this.axis.labelStyle.Font = new Font(this.axis.labelStyle.Font.FontFamily, this.fontSize, this.axis.labelStyle.Font.Style);
				if (this.labelAngle >= -90 && this.labelAngle <= 90)
				{
					this.axis.labelStyle.FontAngle = this.labelAngle;
				}
				this.axis.labelStyle.OffsetLabels = this.offsetLabels;
			}
		}

		/// <summary>
		/// Applies the stored intervals to the axis elements, only while zoomed.
		/// </summary>
		internal void CaptureIntervalsFromChart()
		{
			if (this.IsZoomed)
			{
				this.labelIntervals.Apply(this.axis.LabelStyle);
				this.majorGridIntervals.Apply(this.axis.MajorGrid);
				this.minorGridIntervals.Apply(this.axis.MinorGrid);
				this.majorTickMarkIntervals.Apply(this.axis.MajorTickMark);
				this.minorTickMarkIntervals.Apply(this.axis.MinorTickMark);
			}
		}

		internal void CaptureSnapshots()
		{
			this.viewLabelIntervals.Capture(this.axis.LabelStyle);
			this.viewMajorGridIntervals.Capture(this.axis.MajorGrid);
			this.viewMinorGridIntervals.Capture(this.axis.MinorGrid);
			this.viewMajorTickMarkIntervals.Capture(this.axis.MajorTickMark);
			this.viewMinorTickMarkIntervals.Capture(this.axis.MinorTickMark);
		}

		internal void ReleaseZoom()
		{
			this.RestoreSnapshots(false);
		}

		/// <summary>
		/// The margin is put back only when keepMargin is false and the override flag is set; the
		/// view snapshot intervals are always applied.
		/// </summary>
		internal void RestoreSnapshots(bool keepMargin)
		{
			if (!keepMargin && this.marginOverridden)
			{
				this.axis.Margin = this.savedMargin;
				this.axis.marginValue = this.marginValue;
			}
			this.viewLabelIntervals.Apply(this.axis.LabelStyle);
			this.viewMajorGridIntervals.Apply(this.axis.MajorGrid);
			this.viewMinorGridIntervals.Apply(this.axis.MinorGrid);
			this.viewMajorTickMarkIntervals.Apply(this.axis.MajorTickMark);
			this.viewMinorTickMarkIntervals.Apply(this.axis.MinorTickMark);
		}

		internal void RestoreViewPosition()
		{
			this.axis.View.Position = this.SavedViewPosition;
		}

		/// <summary>
		/// For X axes, returns the first series on the axis when its X values are indexed;
		/// otherwise, and for Y axes, returns null.
		/// </summary>
		internal Series FindXValueSeries()
		{
			Series series = null;
			if (this.axis.axisName == AxisName.X || this.axis.axisName == AxisName.X2)
			{
				ArrayList seriesNames = this.axis.chartArea.GetXAxesSeries((this.axis.axisName == AxisName.X) ? AxisType.Primary : AxisType.Secondary, this.axis.SubAxisName);
				if (seriesNames.Count > 0)
				{
					series = ((ChartElement)this.axis).Common.DataManager.Series[seriesNames[0]];
					if (series != null && !series.XValueIndexed)
					{
						series = null;
					}
				}
			}
			return series;
		}

		/// <summary>
		/// The saved font is disposed only when the axis is no longer using it; clearing the field
		/// makes a second call do nothing.
		/// </summary>
		public void Dispose()
		{
			if (this.savedFont != null)
			{
				if (this.savedFont != this.axis.LabelStyle.Font)
				{
					this.savedFont.Dispose();
				}
				this.savedFont = null;
			}
		}
	}
}
