/*
 * Per-axis helper for zooming and scrolling a chart through AJAX callbacks. It records the axis
 * scale bounds with and without margins, the label layout the chart picked automatically, and the
 * interval settings. It converts between axis values and pixel offsets measured from the
 * unmargined minimum, and it turns a pixel selection sent by the client into a zoom. Its fields
 * are filled either from the live axis (GatherValues, GatherMinMaxValues) or from the engine's
 * per-axis state store (LoadState), and SaveState writes them back to that store. The Save/Restore
 * method pairs change axis settings for a while and put the saved values back later.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;

namespace Dundas.Charting.WebControl.Ajax
{
    /// <summary>
    /// Class AxisZoomHelper.
    /// </summary>
    internal class AxisZoomHelper : IDisposable
    {
        #region Fields

        /// <summary>
        /// The axis this helper reads and changes, and the area helper that supplies area
        /// rectangles, request parameters and the zoom engine.
        /// </summary>
        private Axis axis;
        private AreaZoomHelper areaZoom;

        // holds maximum axis scale value that does not include axis margins when margins are enabled.
        private double maximum = double.NaN;

        // holds minimum axis scale value that does not include axis margins when margins are enabled.
        private double minimum = double.NaN;

        // maximum axis scale value that includes axis margins when margins are enabled.
        private double maximumView = double.NaN;

        // minimum axis scale value that includes axis margins when margins are enabled.
        private double minimumView = double.NaN;

        // saved axis scale view position
        internal double savePosition = double.NaN;

        // holds axis margin value expressed in axis scale units
        private double marginView = double.NaN;

        /// <summary>
        /// saveMarginFlag holds the axis Margin setting captured by ProcessMargins.
        /// RestoreIntervals writes it back only while saveMarginFlagChanged is set.
        /// </summary>
        private bool saveMarginFlag = false;
        private bool saveMarginFlagChanged = false;

        // saved maximum axis scale value that does not include axis margins when margins are enabled.
        double saveMaximum = double.NaN;

        // saved minimum axis scale value that does not include axis margins when margins are enabled.
        double saveMinimum = double.NaN;

        /// <summary>
        /// Set when ProcessMargins(true) actually replaced the bounds of a zoomed axis, so that
        /// ProcessMargins(false) undoes the change once and only after such a replacement.
        /// </summary>
        bool marginsSaved = false;

        /// <summary>
        /// Absolute pixel rectangle of the axis scroll bar. It is captured only while zoomed and
        /// travels through the state store as a string.
        /// </summary>
        private Rectangle scrollBarArea = Rectangle.Empty;

        /// <summary>
        /// saveLabelsAutoFit* hold the axis's own auto-fit settings for RestoreLabelsAutoFit.
        /// orgLabelsAutoFitFlag records that auto-fit was on originally, which makes
        /// PrepareCuttingState reapply the fixed label layout.
        /// </summary>
        bool saveLabelsAutoFitFlag = false;
        bool orgLabelsAutoFitFlag = false;
        LabelsAutoFitStyle saveLabelsAutoFitStyle = LabelsAutoFitStyle.DecreaseFont | LabelsAutoFitStyle.LabelsAngleStep90 | LabelsAutoFitStyle.OffsetLabels;
        bool saveLabelsAutoFitChanged = false;
        /// <summary>
        /// Label angle, offset and font size the chart chose by auto-fit. They are reapplied with
        /// auto-fit turned off, so the labels keep the same look after the view moves.
        /// </summary>
        int fontAngle = 0;
        bool offsetLabelsFlag = false;
        float fontSize = 8.0F;
        /// <summary>
        /// Starts as a font created here and therefore owned. Once SaveLabelsAutoFit replaces it
        /// with the axis's own font, saveFontOwned is false so that Dispose leaves the axis font
        /// alone.
        /// </summary>
        Font saveFont = new Font(ChartPicture.GetDefaultFontFamilyName(), 8.25f);
        bool saveFontOwned = true;
        int saveFontAngle = 0;
        bool saveOffsetLabelsFlag = false;

        /// <summary>
        /// Interval settings for the zoomed axis, captured by GatherValues or LoadState and written
        /// back by FixIntervals and PrepareCuttingState.
        /// </summary>
        ZoomIntervalData labelInterval = new ZoomIntervalData();
        ZoomIntervalData majorGrid = new ZoomIntervalData();
        ZoomIntervalData minorGrid = new ZoomIntervalData();
        ZoomIntervalData majorTickMark = new ZoomIntervalData();
        ZoomIntervalData minorTickMark = new ZoomIntervalData();

        /// <summary>
        /// Copies taken by SaveIntervals that RestoreIntervals puts back on the axis.
        /// </summary>
        ZoomIntervalData save_labelInterval = new ZoomIntervalData();
        ZoomIntervalData save_majorGrid = new ZoomIntervalData();
        ZoomIntervalData save_minorGrid = new ZoomIntervalData();
        ZoomIntervalData save_majorTickMark = new ZoomIntervalData();
        ZoomIntervalData save_minorTickMark = new ZoomIntervalData();

        // border colors storage.
        Color axisColor = Color.Empty;

        /// <summary>
        /// Set by LoadState. While it is set, ProcessZoom keeps the restored bounds instead of
        /// recomputing them, and PrepareCuttingState applies the restored settings.
        /// </summary>
        bool stateLoaded = false;
        /// <summary>
        /// Label band sizes measured by the axis, with -1 meaning not captured yet. They are pushed
        /// back as forced sizes so a render with a different view keeps the same label thickness.
        /// </summary>
        float totlaGroupingLabelsSize = -1F;
        float[] groupingLabelSizes = null;
        float totlaGroupingLabelsSizeAdjustment = 0.0F;
        float labelSize = -1F;
        #endregion

        #region Constructors

        // constructor
        internal AxisZoomHelper(Axis axis, AreaZoomHelper areaZoom)
        {
            this.axis = axis;
            this.areaZoom = areaZoom;
        }

        #endregion

        #region Properties

        internal Axis Axis
        {
            get
            {
                return this.axis;
            }
        }

        internal AxisPosition AxisPositionType
        {
            get
            {
                return this.Axis.AxisPosition;
            }
        }

        /// <summary>
        /// Bottom and Top count as horizontal; every other position counts as vertical.
        /// </summary>
        internal AxisSection AxisSectionType
        {
            get
            {
                AxisPosition position = this.Axis.AxisPosition;

                if (position == AxisPosition.Bottom || position == AxisPosition.Top)
                    return AxisSection.Horizontal;
                return AxisSection.Vertical;
            }
        }

        /// <summary>
        /// Appended to request parameter keys so that horizontal and vertical selection and
        /// position values of one area do not collide.
        /// </summary>
        internal string AxisSectionSuffix
        {
            get
            {
                if (AxisSectionType == AxisSection.Horizontal)
                    return "-h";
                else
                    return "-v";
            }
        }

        /// <summary>
        /// Pixel distance between the margined bounds at the current view, or 0 when either end
        /// converts to NaN. Example: p1=50.4 and p2=650.6 give Round(-600.2) = -600, reported as
        /// 600.
        /// </summary>
        internal int TotalPixelLength
        {
            get
            {
                double p1 = axis.ValueToPixelPosition(minimumView);
                double p2 = axis.ValueToPixelPosition(maximumView);
                if (double.IsNaN(p1) || double.IsNaN(p2))
                    return 0;
                return (int)Math.Abs(Math.Round(p1 - p2));
            }
        }

        /// <summary>
        /// Page step used for paging. When zoomed it is 98% of the view size, so a view of 10 steps
        /// by 9.8 and consecutive pages overlap by 0.2.
        /// </summary>
        internal double ReducedSize
        {
            get
            {
                if (this.IsZoomed)
                    return axis.View.GetAbsoluteSize() * 0.98;
                else
                    return axis.View.GetAbsoluteSize();
            }
        }

        /// <summary>
        /// Pixel offset of the view start, with the margin added back because view positions
        /// include the margin while the pixel origin is the unmargined minimum.
        /// </summary>
        internal int PositionInPixels
        {
            get
            {
                return ValueToPixelPosition(this.Axis.View.Position + this.marginView);
            }
        }

        /// <summary>
        /// Pixel length of one full view size, measured from minimum.
        /// </summary>
        internal int SizeInPixels
        {
            get
            {
                return ValueToPixelPosition(this.minimum + this.Axis.View.GetAbsoluteSize());
            }
        }

        /// <summary>
        /// Pixel length of one page step (ReducedSize), measured from minimum.
        /// </summary>
        internal int SlicePixelLength
        {
            get
            {
                return ValueToPixelPosition(this.minimum + this.ReducedSize);
            }
        }

        /// <summary>
        /// Thickness of the band between the area's outer and inner rectangles on the axis's side.
        /// Example for X: outer bottom 400 and inner bottom 370 give 30. Any other axis type gives
        /// 0.
        /// </summary>
        internal int LabelsPixelHeight
        {
            get
            {
                switch (this.axis.axisType)
                {
                    case AxisName.X:
                        {
                            RectangleF innerPos = this.areaZoom.AreaInnerPosition;
                            return (int)Math.Round(this.areaZoom.AreaPosition.Bottom - innerPos.Bottom);
                        }
                    case AxisName.X2:
                        {
                            RectangleF innerPos = this.areaZoom.AreaPosition;
                            return (int)Math.Round(this.areaZoom.AreaInnerPosition.Top - innerPos.Top);
                        }
                    case AxisName.Y:
                        {
                            RectangleF innerPos = this.areaZoom.AreaInnerPosition;
                            return (int)Math.Round(innerPos.Left - this.areaZoom.AreaPosition.Left);
                        }
                    case AxisName.Y2:
                        {
                            RectangleF innerPos = this.areaZoom.AreaPosition;
                            return (int)Math.Round(innerPos.Right - this.areaZoom.AreaInnerPosition.Right);
                        }
                }
                return 0;
            }
        }

        #region Labels auto fit entities

        internal Rectangle ScrollBarArea
        {
            get
            {
                return this.scrollBarArea;
            }
        }

        #endregion

        /// <summary>
        /// True when the area's X or Y cursor belongs to this axis and allows user interaction or
        /// selection. The X cursor is checked first.
        /// </summary>
        internal bool IsUserEnabled
        {
            get
            {
                if (AreaZoom.Area.CursorX.GetAxis() == this.Axis)
                    return AreaZoom.Area.CursorX.UserEnabled || AreaZoom.Area.CursorX.UserSelection;
                else if (AreaZoom.Area.CursorY.GetAxis() == this.Axis)
                    return AreaZoom.Area.CursorY.UserEnabled || AreaZoom.Area.CursorY.UserSelection;

                return false;
            }
        }

        internal bool IsZoomed
        {
            get
            {
                return axis.View.IsZoomed;
            }
        }

        /// <summary>
        /// Full span in scale units, margins included.
        /// </summary>
        internal double Total
        {
            get
            {
                return this.maximumView - this.minimumView;
            }
        }

        internal double Minimum
        {
            get
            {
                return this.minimum;
            }
        }

        internal double Maximum
        {
            get
            {
                return this.maximum;
            }
        }

        /// <summary>
        /// Example: Total 100 with ReducedSize 9.8 gives Ceiling(10.2) = 11 pages. An unzoomed axis
        /// always reports one page.
        /// </summary>
        internal int PagesCount
        {
            get
            {
                if (this.IsZoomed)
                    return (int)Math.Ceiling(this.Total / this.ReducedSize);
                return 1;
            }
        }

        /// <summary>
        /// Truncated page index. Example: position 29.4, minimumView 0 and ReducedSize 9.8 give 3.
        /// The setter moves the view to the start of that page and does nothing when the axis is
        /// not zoomed.
        /// </summary>
        internal int PageNumber
        {
            get
            {
                if (this.axis.View.IsZoomed)
                    return (int)((this.axis.View.Position - this.minimumView) / this.ReducedSize);
                return 0;
            }
            set
            {
                if (this.axis.View.IsZoomed)
                    this.axis.View.Position = this.minimumView + this.ReducedSize * value;
            }
        }

        /// <summary>
        /// X and Y are primary; any other axis name counts as secondary.
        /// </summary>
        internal AxisType AxisType
        {
            get
            {
                if (this.axis.axisType == AxisName.X || this.axis.axisType == AxisName.Y)
                    return Dundas.Charting.WebControl.AxisType.Primary;
                else
                    return Dundas.Charting.WebControl.AxisType.Secondary;
            }
        }

        internal AreaZoomHelper AreaZoom
        {
            get
            {
                return this.areaZoom;
            }
        }

        internal ChartZoomEngine Engine
        {
            get
            {
                return this.areaZoom.Engine;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Moves the view to minimum for the time of the conversion, so the result does not depend
        /// on the current scroll. It returns a signed offset from minimum that grows in the
        /// on-screen direction of increasing values, flipped for reversed axes. Example,
        /// horizontal: origin 100 and curPos 250.4 give 150. The finally block restores the view
        /// even if the conversion throws.
        /// </summary>
        internal int ValueToPixelPosition(double position)
        {
            double origView = this.Axis.View.Position;
            try
            {
                this.Axis.View.Position = minimum;
                double origin = this.axis.ValueToPixelPosition(minimum);
                double curPos = this.axis.ValueToPixelPosition(position);

                if (this.Axis.AxisPosition == AxisPosition.Bottom || this.Axis.AxisPosition == AxisPosition.Top)
                {
                    if (this.Axis.Reverse)
                        return (int)Math.Round(origin - curPos);
                    return (int)Math.Round(curPos - origin);
                }
                else
                {
                    if (this.Axis.Reverse)
                        return (int)Math.Round(curPos - origin);
                    return (int)Math.Round(origin - curPos);
                }
            }
            finally
            {
                this.Axis.View.Position = origView;
            }
        }

        /// <summary>
        /// Inverse of ValueToPixelPosition. It turns an offset back into an absolute pixel around
        /// the rounded origin and then asks the axis for the value. Example, vertical and not
        /// reversed: origin 400 and offset 120 give pixel 280. The view position is restored in
        /// finally.
        /// </summary>
        internal double PixelPositionToValue(int pixel)
        {
            double origView = this.Axis.View.Position;
            try
            {
                this.Axis.View.Position = minimum;
                int origin = (int)Math.Round(axis.ValueToPixelPosition(minimum));
                int correctPixel = pixel;

                if (this.Axis.AxisPosition == AxisPosition.Left || this.Axis.AxisPosition == AxisPosition.Right)
                {
                    if (this.Axis.Reverse)
                        correctPixel = origin + pixel;
                    else
                        correctPixel = origin - pixel;
                }
                else
                {
                    if (this.Axis.Reverse)
                        correctPixel = origin - pixel;
                    else
                        correctPixel = origin + pixel;
                }
                return this.axis.PixelPositionToValue(correctPixel, false);
            }
            finally
            {
                this.Axis.View.Position = origView;
            }
        }

        /// <summary>
        /// Zooms to the pixel selection the client sent for this axis section. Secondary axes
        /// return at once.
        /// </summary>
        internal void ProcessZoom()
        {
            if (this.AxisType == AxisType.Secondary)
                return;

            // The pixel conversions need minimum; it is recomputed from the live axis only when
            // LoadState has not restored it.
            if (!this.stateLoaded)
                GatherMinMaxValues();

            // Nothing can be zoomed when the smallest allowed view already covers the whole range.
            if (this.axis.View.GetAbsoluteMinSize() >= this.axis.Maximum - this.axis.Minimum)
             return;

            string suffix = this.AxisSectionSuffix;
            double start = AjaxUtils.SafeConvertDouble((string)areaZoom.Params["sel-start-px" + suffix]);
            double end = AjaxUtils.SafeConvertDouble((string)areaZoom.Params["sel-end-px" + suffix]);
            
            // Negative offsets clamp to 0. The "-1" reset written by PrepareCallbackInfo becomes a
            // 0..0 pair, which the end > 0 test below rejects, so no zoom happens.
            if (!double.IsNaN(start) && start < 0)
                start = 0;
            if (!double.IsNaN(end) && end < 0)
                end = 0;

            // Puts the ends in order when the drag went backwards. A NaN end fails the comparison
            // and leaves the pair unchanged.
            if (end < start)
            {
                double t = end;
                end = start;
                start = t;
            }

            if (!double.IsNaN(start) && !double.IsNaN(end) && start >= 0 && end > 0)
            {
                bool isZoomReset = false;

                // get double axis values
                double dblPosStart = this.PixelPositionToValue((int)start);
                double dblPosEnd = this.PixelPositionToValue((int)end);

                if (!double.IsNaN(dblPosStart) && !double.IsNaN(dblPosEnd))
                {
                    // reverse values if min > max
                    if (dblPosStart > dblPosEnd)
                    {
                        double tmp = dblPosEnd;
                        dblPosEnd = dblPosStart;
                        dblPosStart = tmp;
                    }

                    // Kept so the code below can tell whether Zoom actually changed the view size.
                    double oldSize = this.Axis.View.Size;
                    double newPos = this.Axis.View.Position;

                    // Snaps both ends as RoundPosition describes, for example to whole indexes for
                    // indexed X series.
                    dblPosStart = RoundPosition(dblPosStart);
                    dblPosEnd = RoundPosition(dblPosEnd);

                    // special fix for indexed series
                    if (this.axis.axisType == AxisName.X &&
					    this.AreaZoom.Area.IndexedSeries((string[])this.AreaZoom.Area.series.ToArray(typeof(string))) &&
                        dblPosStart == dblPosEnd &&
						start != end)
                    {
                        // For indexed X series a short drag can round both ends to the same index.
                        // One point is added so the zoom size is not zero. Example: both ends at 5
                        // become 4..5; at index 1 or below the end moves forward instead.
                        if (dblPosStart > 1)
                            dblPosStart--;
                        else
                            dblPosEnd++;
                    }

                    if (dblPosEnd > dblPosStart)
                    {
                        // PositionInPixels adds marginView back, so subtracting it here keeps the
                        // stored view position and the pixel positions consistent.
                        double newStart = dblPosStart;
                        if (this.marginView > 0)
                            newStart -= this.marginView;

                        this.Axis.View.Zoom(newStart, dblPosEnd - dblPosStart, DateTimeIntervalType.Number, true, true);
                        // On a real size change the new position is kept and the engine's
                        // zoomProcessed flag is raised.
                        if (oldSize != this.Axis.View.Size)
                        {
                            // update zoom position
                            this.savePosition = this.Axis.View.Position;

                            // do not reset zoom after zoom processing
                            isZoomReset = false;

                            // signal zoom
                            areaZoom.Engine.zoomProcessed = true;
                        }
                        else
                        {
                            // The view size did not change, so a script is sent that tells the
                            // client grid object for this area to cancel its selection rectangle.
                            this.savePosition = this.Axis.View.Position;
							string cancelSelectionScript = string.Format("window.{0}Obj.cancelSelection();", areaZoom.GetGridName(this.areaZoom.Area));
                            this.AreaZoom.Engine.Callback.ExecuteClientScript(cancelSelectionScript);
                        }
                    }
                }

                if (isZoomReset)
                    this.Axis.View.Size = double.NaN;
            }
        }

        /// <summary>
        /// Pixels per scale unit. Example: 600 pixels over a Total of 120 give 5.
        /// </summary>
        internal double GetPixelValueRatio()
        {
            return this.TotalPixelLength / this.Total;
        }

		/// <summary>
		/// Restores every field only when the engine holds a true AxisSaved entry for this axis.
		/// Each entry is cast to the type SaveState stored, so both methods must stay in step.
		/// Returns false and changes nothing when no saved state exists.
		/// </summary>
		internal bool LoadState()
		{
            if (this.Engine.GetAxisState(this.axis, ZoomFields.AxisSaved) != null && (bool)this.Engine.GetAxisState(this.axis, ZoomFields.AxisSaved) == true)
			{
				this.axis.View.Position				= (double)this.Engine.GetAxisState(this.axis, ZoomFields.ViewPosition);
				this.axis.View.Size					= (double)this.Engine.GetAxisState(this.axis, ZoomFields.ViewSize);
				this.axis.View.SizeType				= (DateTimeIntervalType)Enum.Parse(typeof(DateTimeIntervalType), (string)this.Engine.GetAxisState(this.axis, ZoomFields.ViewSizeType));
                this.axis.View.dataViewStates       = (ArrayList)this.Engine.GetAxisState(this.axis, ZoomFields.ViewDataState);

                this.scrollBarArea					= AjaxUtils.StringToRectangle((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisScrollBarPosition));
                this.fontSize                       = (float)this.Engine.GetAxisState(this.axis, ZoomFields.AxisFontSize);
                this.fontAngle                      = (int)this.Engine.GetAxisState(this.axis, ZoomFields.AxisFontAngle);
                this.offsetLabelsFlag               = (bool)this.Engine.GetAxisState(this.axis, ZoomFields.AxisOffsetLabelsFlag);
                this.orgLabelsAutoFitFlag           = (bool)this.Engine.GetAxisState(this.axis, ZoomFields.AxisLabelAutoFit);
                this.marginView                     = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMargin);
                this.minimum                        = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMinimum);
                this.maximum                        = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMaximum);
                this.minimumView                    = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMinimumView);
                this.maximumView                    = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMaximumView);
                this.labelInterval                  = ZoomIntervalData.FromString((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisLabelIntervals));
                this.majorGrid                      = ZoomIntervalData.FromString((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMajorGridIntervals));
                this.majorTickMark                  = ZoomIntervalData.FromString((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMajorTickMarkIntervals));
                this.minorGrid                      = ZoomIntervalData.FromString((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMinorGridIntervals));
                this.minorTickMark                  = ZoomIntervalData.FromString((string)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMinorTickMarkIntervals));
                this.groupingLabelSizes             = (float[])this.Engine.GetAxisState(this.axis, ZoomFields.AxisGroupingLabelsSizes);
                this.totlaGroupingLabelsSize        = (float)this.Engine.GetAxisState(this.axis, ZoomFields.AxisGroupingTotalLabelsSize);
                this.totlaGroupingLabelsSizeAdjustment = (float)this.Engine.GetAxisState(this.axis, ZoomFields.AxisGroupingTotalLabelsAdjustment);
                this.labelSize                      = (float)this.Engine.GetAxisState(this.axis, ZoomFields.AxisLabelSize);
                
				this.stateLoaded                    = true;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the view, the captured bounds, the label layout, the intervals and the label
		/// sizes to the engine. AxisSaved is written last, and LoadState checks it before reading.
		/// </summary>
		internal void SaveState()
		{
			this.Engine.SetAxisState(this.axis, ZoomFields.AxisScrollBarPosition, AjaxUtils.RectangleToString(this.scrollBarArea));

			this.Engine.SetAxisState(this.axis, ZoomFields.ViewPosition, this.axis.View.Position);
			this.Engine.SetAxisState(this.axis, ZoomFields.ViewSize, this.axis.View.Size);
			this.Engine.SetAxisState(this.axis, ZoomFields.ViewSizeType, this.axis.View.SizeType.ToString());

            // A zoomed axis needs a data view state to store; one is created only if none exists
            // yet.
            if (this.axis.View.IsZoomed)
		    {
                if (this.axis.GetDataViewState() == null || this.axis.GetDataViewState().Count == 0)
                    this.axis.View.SaveDataViewState();
            }

            this.Engine.SetAxisState(this.axis, ZoomFields.ViewDataState, this.axis.View.dataViewStates);

            this.Engine.SetAxisState(this.axis, ZoomFields.AxisLabelAutoFit, this.orgLabelsAutoFitFlag);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisFontAngle, this.fontAngle);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisFontSize, this.fontSize);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisOffsetLabelsFlag, this.offsetLabelsFlag);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMargin, this.marginView);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMaximum, this.maximum);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMinimum, this.minimum);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMaximumView, this.maximumView);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMinimumView, this.minimumView);

            this.Engine.SetAxisState(this.axis, ZoomFields.AxisLabelIntervals, this.labelInterval.ToString());
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMajorGridIntervals, this.majorGrid.ToString());
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMajorTickMarkIntervals, this.majorTickMark.ToString());
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMinorGridIntervals, this.minorGrid.ToString());
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisMinorTickMarkIntervals, this.minorTickMark.ToString());
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisPixelValueRatio, this.GetPixelValueRatio());
    		this.Engine.SetAxisState(this.axis, ZoomFields.AxisParamSuffix, this.AxisSectionSuffix);

            this.Engine.SetAxisState(this.axis, ZoomFields.AxisGroupingLabelsSizes, this.groupingLabelSizes);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisGroupingTotalLabelsSize, this.totlaGroupingLabelsSize);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisGroupingTotalLabelsAdjustment, this.totlaGroupingLabelsSizeAdjustment);
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisLabelSize, this.labelSize);
            
            this.Engine.SetAxisState(this.axis, ZoomFields.AxisSaved, true);
        }

        /// <summary>
        /// When restored state exists and the axis is zoomed, it turns margins off and sets the
        /// bounds to the margined view range so the scale matches the captured one. It then pins
        /// the captured intervals and label sizes and reapplies the fixed label layout if auto-fit
        /// was originally on.
        /// </summary>
        internal void PrepareCuttingState()
        {
            if (this.stateLoaded && this.IsZoomed)
            {
                this.axis.Margin = false;
                this.labelInterval.CopyTo(this.axis.labelStyle);
                this.majorGrid.CopyTo(this.axis.majorGrid);
                this.majorTickMark.CopyTo(this.axis.majorTickMark);
                this.minorGrid.CopyTo(this.axis.minorGrid);
                this.minorTickMark.CopyTo(this.axis.minorTickMark);
                this.axis.groupingLabelForcedSizes = this.groupingLabelSizes;
                this.axis.totlaGroupingLabelsForcedSizeAdjustment = this.totlaGroupingLabelsSizeAdjustment;
                this.axis.totlaGroupingLabelsForcedSize = this.totlaGroupingLabelsSize;
                this.axis.labelForcedSize = this.labelSize;

                this.axis.Minimum = this.minimumView;
                this.axis.Maximum = this.maximumView;

                // Taken after the captured intervals are applied, so RestoreIntervals returns to
                // these pinned values.
                this.SaveIntervals();

                if (this.orgLabelsAutoFitFlag)
                {
                    this.axis.LabelsAutoFit = false;
                    this.axis.labelStyle.Font = new Font(this.axis.labelStyle.Font.FontFamily, this.fontSize, this.axis.labelStyle.Font.Style);
                    // Angles outside -90..90 are not applied, and the axis keeps its current
                    // angle.
                    if (this.fontAngle >= -90 && this.fontAngle <= 90)
                    {
                        this.axis.labelStyle.FontAngle = this.fontAngle;
                    }
                    this.axis.labelStyle.OffsetLabels = this.offsetLabelsFlag;
                }
            }

            // The axis line is hidden in every case, whether or not the axis is zoomed.
            this.axis.LineColor = Color.Transparent;
        }

        /// <summary>
        /// For a zoomed axis it writes the view position, its pixel offset and the pixels-per-unit
        /// ratio using the invariant culture, so decimals always use '.'. It also resets the
        /// selection to -1 so that the next ProcessZoom ignores it.
        /// </summary>
        internal void PrepareCallbackInfo()
        {
            if (this.IsZoomed)
            {
                double pixelValueRatio = this.TotalPixelLength / (double)this.Total;
                string suffix = this.AxisSectionSuffix;
                this.areaZoom.Params["position" + suffix] = this.Axis.View.Position.ToString(CultureInfo.InvariantCulture);
                this.areaZoom.Params["position-px" + suffix] = this.PositionInPixels.ToString(CultureInfo.InvariantCulture);
                this.areaZoom.Params["position-coef" + suffix] = pixelValueRatio.ToString(CultureInfo.InvariantCulture);
                this.areaZoom.Params["sel-start-px" + suffix] = "-1";
                this.areaZoom.Params["sel-end-px" + suffix] = "-1";
            }
        }

        /// <summary>
        /// X axes are rounded to whole numbers only when the area's series are indexed. Other axes
        /// use c = 1% of the visible or full range. Example: c = 0.05 gives 1 digit, so 0.4567
        /// becomes 0.5. For |position| &gt;= 1 with c = 2.4, the step is 2 and 7.3 becomes 8. When
        /// c rounds to 0 the position is returned unchanged.
        /// </summary>
        internal double RoundPosition(double position)
        {
            if (this.axis.axisType == AxisName.X ||
                this.axis.axisType == AxisName.X2)
            {
                bool isCallback = this.AreaZoom.IsRequireAxes;
                if (this.AreaZoom.Area.IndexedSeries((string[])this.AreaZoom.Area.series.ToArray(typeof(string))))
                    return Math.Round(position);
                return position;
            }

            double c = (axis.View.IsZoomed ? this.axis.View.GetAbsoluteSize() : this.axis.Maximum - this.axis.Minimum) / 100;
            double digits;
            if (position < 1 && position > -1)
            {
                digits = -Math.Log10(c);
                return Math.Round(position, Math.Max(0, Math.Min(15, (int)digits)));
            }

            double s = Math.Round(c);
            if (s > 0)
                return Math.Round(position / s) * s;
            return position;
        }

        /// <summary>
        /// Returns the area cursor attached to this axis, checking X before Y, or null when neither
        /// is attached.
        /// </summary>
        internal Cursor GetCursor()
        {
            if (this.axis.chartArea.CursorX.GetAxis() == this.axis)
                return this.axis.chartArea.CursorX;
            else if (this.axis.chartArea.CursorY.GetAxis() == this.axis)
                return this.axis.chartArea.CursorY;
            return null;
        }

        /// <summary>
        /// With save=true it always records the margin flag and bounds, but changes the axis only
        /// when zoomed: margins off and bounds taken from the stored view range, which needs
        /// SaveState to have run. With save=false it restores only what an earlier call replaced.
        /// </summary>
        internal void ProcessMargins(bool save)
        {
            if (save)
            {
                this.saveMarginFlag = this.axis.Margin;
                this.saveMaximum = this.axis.Maximum;
                this.saveMinimum = this.axis.Minimum;

                if (this.axis.View.IsZoomed)
                {
                    this.axis.Margin = false;
                    this.axis.Maximum = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMaximumView);
                    this.axis.Minimum = (double)this.Engine.GetAxisState(this.axis, ZoomFields.AxisMinimumView);
                    this.marginsSaved = true;
                }
            }
            else if (this.marginsSaved)
            {
                this.axis.Margin = this.saveMarginFlag;
                this.axis.Maximum = this.saveMaximum;
                this.axis.Minimum = this.saveMinimum;
                this.marginsSaved = false;
            }
        }

        /// <summary>
        /// Returns early while a change is pending, so a second call cannot overwrite the originals
        /// with already modified values. When auto-fit is on and the axis is zoomed, it narrows the
        /// auto-fit style to the DecreaseFont, LabelsAngleStep90 and OffsetLabels flags that were
        /// set.
        /// </summary>
        internal void SaveLabelsAutoFit()
        {
            if (this.saveLabelsAutoFitChanged)
                return;

            this.saveLabelsAutoFitFlag = this.axis.LabelsAutoFit;
            this.saveLabelsAutoFitStyle = this.axis.LabelsAutoFitStyle;
            this.saveFont = this.axis.LabelStyle.Font;
            this.saveFontOwned = false;
            this.saveOffsetLabelsFlag = this.axis.LabelStyle.OffsetLabels;
            this.saveFontAngle = this.axis.LabelStyle.FontAngle;

            if (this.axis.LabelsAutoFit && this.IsZoomed)
            {
                LabelsAutoFitStyle flags = LabelsAutoFitStyle.None;

                if ((this.saveLabelsAutoFitStyle & LabelsAutoFitStyle.DecreaseFont) == LabelsAutoFitStyle.DecreaseFont)
                    flags |= LabelsAutoFitStyle.DecreaseFont;
                if ((this.saveLabelsAutoFitStyle & LabelsAutoFitStyle.LabelsAngleStep90) == LabelsAutoFitStyle.LabelsAngleStep90)
                    flags |= LabelsAutoFitStyle.LabelsAngleStep90;
                if ((this.saveLabelsAutoFitStyle & LabelsAutoFitStyle.OffsetLabels) == LabelsAutoFitStyle.OffsetLabels)
                    flags |= LabelsAutoFitStyle.OffsetLabels;

                this.axis.LabelsAutoFitStyle = flags;

                this.saveLabelsAutoFitChanged = true;
            }

            // Margins are ignored by the view whether or not the auto-fit style was changed;
            // RestoreLabelsAutoFit clears this again.
            this.Axis.View.ignoreMargins = true;
        }

        /// <summary>
        /// Puts back the settings only if SaveLabelsAutoFit changed them, then clears the pending
        /// flag so the next SaveLabelsAutoFit captures fresh values.
        /// </summary>
        internal void RestoreLabelsAutoFit() 
        {
            if (this.saveLabelsAutoFitChanged)
            {
                this.axis.LabelStyle.Font = this.saveFont;
                this.axis.LabelStyle.OffsetLabels = this.saveOffsetLabelsFlag;
                this.axis.LabelStyle.FontAngle = this.saveFontAngle;
                this.axis.LabelsAutoFitStyle = this.saveLabelsAutoFitStyle;
                this.axis.LabelsAutoFit = this.saveLabelsAutoFitFlag;

                this.saveLabelsAutoFitChanged = false;
            }

            this.Axis.View.ignoreMargins = false;
        }

        /// <summary>
        /// Pairs with RestoreAxisColor around the transparent line set by GatherValues and
        /// PrepareCuttingState. Restoring before saving sets Color.Empty.
        /// </summary>
        internal void SaveAxisColor()
        {
            this.axisColor = this.axis.LineColor;
        }

        internal void RestoreAxisColor()
        {
            this.axis.LineColor = this.axisColor;
        }

        /// <summary>
        /// minimum and maximum exclude the margin, and the view bounds include it. Example: axis
        /// 0..110 with a margin of 5 gives minimum 5, maximum 105 and view bounds 0..110.
        /// </summary>
        internal void GatherMinMaxValues()
        {
            this.marginView = this.axis.marginView;
            this.maximum = this.axis.Maximum - this.axis.marginView;
            this.minimum = this.axis.Minimum + this.axis.marginView;
            this.maximumView = this.axis.Maximum;
            this.minimumView = this.axis.Minimum;
        }

        /// <summary>
        /// Captures state after the axis has been laid out. The measured label sizes are pinned at
        /// once as forced sizes. The scroll bar rectangle is taken only when zoomed, converted to
        /// absolute coordinates with the chart rectangle.
        /// </summary>
        internal void GatherValues()
        {
            this.GatherMinMaxValues();
            this.labelInterval.CopyFrom(this.axis.LabelStyle);
            this.majorGrid.CopyFrom(this.axis.MajorGrid);
            this.minorGrid.CopyFrom(this.axis.MinorGrid);
            this.majorTickMark.CopyFrom(this.axis.MajorTickMark);
            this.minorTickMark.CopyFrom(this.axis.MinorTickMark);
            this.groupingLabelSizes = this.axis.groupingLabelSizes;
            this.totlaGroupingLabelsSize = this.axis.totlaGroupingLabelsSize;
            this.totlaGroupingLabelsSizeAdjustment = this.axis.totlaGroupingLabelsSizeAdjustment;
            this.labelSize = this.axis.labelSize;
            this.axis.groupingLabelForcedSizes = this.groupingLabelSizes;
            this.axis.totlaGroupingLabelsForcedSizeAdjustment = this.totlaGroupingLabelsSizeAdjustment;
            this.axis.totlaGroupingLabelsForcedSize = this.totlaGroupingLabelsSize;
            this.axis.labelForcedSize = this.labelSize;
            
            this.axis.LineColor = Color.Transparent;

            if (this.IsZoomed)
                this.scrollBarArea = Rectangle.Round(AjaxUtils.GetAbsoluteRect(this.areaZoom.GetChartRect(), this.axis.ScrollBar.GetScrollBarRect()));

            this.savePosition = this.axis.View.Position;
            // The automatic label offset counts as on when it is above 0. The font size comes from
            // the auto-fit font when one exists, otherwise from the label style font.
            this.offsetLabelsFlag = this.axis.autoLabelOffset > 0;
            this.fontAngle = this.axis.autoLabelAngle;
            if (this.axis.autoLabelFont != null)
                this.fontSize = this.axis.autoLabelFont.Size;
            else
                this.fontSize = this.axis.LabelStyle.Font.Size;
        }

        /// <summary>
        /// When zoomed with auto-fit on, it marks auto-fit as originally on and replaces it with
        /// the captured fixed layout. It never clears orgLabelsAutoFitFlag.
        /// </summary>
        internal void FixLabelsAutoFit()
        {
            if (this.IsZoomed && this.axis.LabelsAutoFit)
            {
                this.orgLabelsAutoFitFlag = true;
                this.axis.LabelsAutoFit = false;
                this.axis.labelStyle.Font = new Font(this.axis.labelStyle.Font.FontFamily, this.fontSize, this.axis.labelStyle.Font.Style);
                if (this.fontAngle >= -90 && this.fontAngle <= 90)
                {
                    this.axis.labelStyle.FontAngle = this.fontAngle;
                }
                this.axis.labelStyle.OffsetLabels = this.offsetLabelsFlag;
            }
        }

        /// <summary>
        /// Applies the captured intervals only while zoomed.
        /// </summary>
        internal void FixIntervals()
        {
            if (this.IsZoomed)
            {
                this.labelInterval.CopyTo(this.axis.LabelStyle);
                this.majorGrid.CopyTo(this.axis.MajorGrid);
                this.minorGrid.CopyTo(this.axis.MinorGrid);
                this.majorTickMark.CopyTo(this.axis.MajorTickMark);
                this.minorTickMark.CopyTo(this.axis.MinorTickMark);
            }
        }

        internal void SaveIntervals()
        {
            this.save_labelInterval.CopyFrom(this.axis.LabelStyle);
            this.save_majorGrid.CopyFrom(this.axis.MajorGrid);
            this.save_minorGrid.CopyFrom(this.axis.MinorGrid);
            this.save_majorTickMark.CopyFrom(this.axis.MajorTickMark);
            this.save_minorTickMark.CopyFrom(this.axis.MinorTickMark);
        }

        internal void RestoreIntervals()
        {
            this.RestoreIntervals(false);
        }

        /// <summary>
        /// With intervalsOnly false the margin flag and margin size are also restored, and only
        /// while saveMarginFlagChanged is set. The interval copies are restored in every case.
        /// </summary>
        internal void RestoreIntervals(bool intervalsOnly)
        {
            if (!intervalsOnly)
            {
                if (this.saveMarginFlagChanged)
                {
                    this.axis.Margin = this.saveMarginFlag;
                    this.axis.marginView = this.marginView;
                }
            }

            this.save_labelInterval.CopyTo(this.axis.LabelStyle);
            this.save_majorGrid.CopyTo(this.axis.MajorGrid);
            this.save_minorGrid.CopyTo(this.axis.MinorGrid);
            this.save_majorTickMark.CopyTo(this.axis.MajorTickMark);
            this.save_minorTickMark.CopyTo(this.axis.MinorTickMark);
        }

        /// <summary>
        /// Returns the view to the position captured by GatherValues or by the last processed zoom.
        /// </summary>
        internal void RestoreViewPosition()
        {
            this.axis.View.Position = this.savePosition;
        }

        /// <summary>
        /// For X and X2 it returns the first series on that axis type and sub-axis if its X values
        /// are indexed, otherwise null. Other axes always get null.
        /// </summary>
        internal Series GetAxisSeries()
        {
            Series series = null;
            if (this.axis.axisType == AxisName.X ||
                this.axis.axisType == AxisName.X2)
            {
                ArrayList seriesOfAxis = this.axis.chartArea.GetXAxesSeries(
                    this.axis.axisType == AxisName.X ? AxisType.Primary : AxisType.Secondary,
                    this.axis.SubAxisName);

                // Check if axis is indexed
                if (seriesOfAxis.Count > 0)
                {
                    series = (Series)this.axis.Common.DataManager.Series[seriesOfAxis[0]];
                    if (series != null && !series.XValueIndexed)
                        series = null;
                }
            }

            return series;
        }
        #endregion

        #region IDisposable Members

        // Dispose objects stored in this class, since this class doesn't know about axis and area.
        public void Dispose()
        {
            // Disposes the font only while this helper owns it. Setting the field to null makes a
            // second Dispose do nothing.
            if (this.saveFont != null)
            {
                if (this.saveFontOwned)
                    this.saveFont.Dispose();
                this.saveFont = null;
            }
        }
        #endregion
    }
}
