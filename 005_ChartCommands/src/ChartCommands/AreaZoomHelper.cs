/*
 * Drives zooming and scrolling of one chart area in a web chart. It keeps the area's relative
 * positions as ElementPosition copies and stores them as strings in per-area fields of the
 * PropertyBag engine. It also holds four AxisZoomState handlers, one per area axis, which carry
 * each axis's view, page and pixel state. Layout work is bracketed: ApplyZoomLayout or
 * RenderZoomedArea make this helper the engine's AreaBeingZoomed and back up positions, and
 * EndLayoutPass or RestoreAxisViews put them back and clear that reference. For output, it renders
 * the area once per page, crops plot and axis tiles into PNG streams with clipped image maps, and
 * adds panels, scroll bar controls and client script to the chart's container or to callback
 * output.
 */
#region Used namespaces ...

using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;
#endregion


namespace ChartCommands
{
    #region ChartArea manage class

	///<summary>
	///Manages zooming and scrolling of a single chart area.
	///</summary>
    internal class AreaZoomHelper : IDisposable
    {
        #region Private fields

        // Related objects
        private ChartArea _Area;
        /// <summary>
        /// One handler per area axis, filled by the constructor in the order of _Area.Axes. Dispose
        /// sets this to null, after which every method that loops over it or looks up a handler
        /// fails.
        /// </summary>
        internal AxisZoomState[] AxisHandlers;
        
        // Stored Area positions
        private RectangleF _InitialPosition = RectangleF.Empty;
        /// <summary>
        /// Plot area rectangle in chart pixels, set by PrepareLayout and ApplyZoomLayout.
        /// GetSavedChartBounds returns it, and it is the base for the inner plot, plot, axis and
        /// tile rectangles.
        /// </summary>
        private RectangleF _InitialPlotAreaPosition = RectangleF.Empty;
        /// <summary>
        /// Copies of the area's Position and InnerPlotPosition, taken before a zoomed layout
        /// overwrites them. RestoreElementPositions and RestoreAxisViews copy them back onto the
        /// area.
        /// </summary>
        internal ElementPosition PositionBackup = new ElementPosition();
        internal ElementPosition InnerPositionBackup = new ElementPosition();
        /// <summary>
        /// Relative positions of the area in its zoomed layout. PrepareLayout captures them,
        /// RestoreZoomState loads them from engine fields, SaveZoomState writes them back, and
        /// ApplyZoomLayout pushes them onto the area.
        /// </summary>
        internal ElementPosition ZoomPosition = new ElementPosition();
        internal ElementPosition ZoomInnerPosition = new ElementPosition();
        internal ElementPosition ZoomPlotPosition = new ElementPosition();

        // Chart Web Control object with helper methods
        private Chart _Chart;

        // Actual engine object containing this manager object
        private PropertyBag _Engine;

        // Store area border color while adjusting zoom
        private Color _BorderColor = Color.Empty;

        #endregion // Private fields


        #region AreaZoomHelper constructor and public properties.
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="area">Chart Area object.</param>
        /// <param name="engine">Zoom engine object.</param>
        internal AreaZoomHelper(ChartArea area, PropertyBag engine)
        {
            // Initialize area objects fields
            _Area = area;
            // The engine supplies the chart, and the helper keeps both references for its whole
            // life.
            _Engine = engine;
            _Chart = _Engine.GetChart();
            // The loop reads _Area.Axes[0] to [3], so the area must expose at least four axes.
            // Each handler gets this helper as its owner so it can reach the area and the engine.
            AxisHandlers = new AxisZoomState[4];
            for (int i = 0; i < AxisHandlers.Length; i++)
            {
                AxisHandlers[i] = new AxisZoomState(_Area.Axes[i], this);
            }
        }

        /// <summary>
        /// Returns the references to the manager of current chart.
        /// </summary>
        /// <returns>Reference to the Chart Web Control.</returns>
        internal Chart GetChart()
        {
            return _Chart;
        }

        /// <summary>
        /// Returns the references to the common elements object of current chart.
        /// </summary>
        /// <returns>Reference to the Common objects.</returns>
        internal CommonElements GetCommonElements()
        {
            return GetChart().Common;
        }

        /// <summary>
        /// Returns the references to the Area object.
        /// </summary>
        /// <returns>Reference to the Area object.</returns>
        internal ChartArea GetArea()
        {
            return _Area;
        }

        /// <summary>
        /// Determines if area is valid for zooming.
        /// </summary>
        internal bool IsValid()
        {
            // Area should contain at least one series.
            if (GetArea().GetSeriesList().Count == 0)
            {
                // This writes the area's own IsValid flag. Other code that reads _Area.IsValid
                // therefore sees the result too, not only the caller of this method.
                _Area.IsValid = false;
            }
            
            // Area should contain at least one series and should fit within the chart area. 
            if (_Area.GetSizeIsInvalid() || _Area.IsValid == false)
            {
                // An invalid size or a cleared flag rejects the area. The cleared flag includes
                // the one just set above for an area without series.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if area zooming is enabled and valid.
        /// </summary>
        /// <returns>True if it should be zoomed.</returns>
        internal bool IsZoomingEnabled()
        {
            // Check if it is turned off
            if (_Area.Visible == false)
            {
                return false;
            }
                
            // Check if cursor is enabled
            bool zoomEnabled = _Area.CursorX.UserEnabled || 
                _Area.CursorX.UserSelection || 
                _Area.CursorY.UserEnabled || 
                _Area.CursorY.UserSelection || 
                _Area.AxisX.View.IsZoomed || 
                _Area.AxisY.View.IsZoomed;
            // Zooming counts as enabled when either cursor accepts user input or selection, or
            // when either primary view is already zoomed. For example, CursorX.UserSelection alone
            // is enough.
            if (zoomEnabled)
            {
                // An enabled but invalid area reports false instead of throwing. The
                // secondary-axis checks below therefore run only for valid areas.
                if (IsValid() == false)
                {
                    return false;
                }
                ArrayList seriesList = GetArea().GetSeriesList();

                // Check if cursors should be avaiable here.
                if (_Area.CursorX.UserEnabled || _Area.AxisX.View.IsZoomed)
                {

                    // Any series bound to the secondary X axis makes the whole call throw
                    // ApplicationException, and the message includes the series name. The check
                    // runs only when the X cursor is enabled or the X view is zoomed.
                    foreach (Series series in seriesList)
                    {
                        if (series.XAxisType == AxisType.Secondary)
                        {
                            // X cursor is not supported for 2 X-Axis areas
                            throw new ApplicationException(StringDecoder.Decode("ᒼᓎᓛᓒᓎᓜᒉᒐ") + series.Name + StringDecoder.Decode("ᒐᒣᒼᓌᓛᓘᓕᓕᓒᓗᓐᒉᓊᓗᓍᒉᓣᓘᓘᓖᓒᓗᓐᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓙᓎᓛᓏᓘᓛᓖᓎᓍᒉᓘᓗᒉᓜᓎᓌᓘᓗᓍᓊᓛᓢᒉᓊᓡᓎᓜ"));
                        }
                    }
                }

                // Same rule for the Y direction: a series on the secondary Y axis throws when the
                // Y cursor is enabled or the Y view is zoomed.
                if (_Area.CursorY.UserEnabled || _Area.AxisY.View.IsZoomed)
                {

                    foreach (Series series in seriesList)
                    {
                        if (series.YAxisType == AxisType.Secondary)
                        {
                            // Y cursor is not supported for 2 Y-Axis areas
                            throw new ApplicationException(StringDecoder.Decode("ᒼᓎᓛᓒᓎᓜᒉᒐ") + series.Name + StringDecoder.Decode("ᒐᒣᒼᓌᓛᓘᓕᓕᓒᓗᓐᒉᓊᓗᓍᒉᓣᓘᓘᓖᓒᓗᓐᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓙᓎᓛᓏᓘᓛᓖᓎᓍᒉᓘᓗᒉᓜᓎᓌᓘᓗᓍᓊᓛᓢᒉᓊᓡᓎᓜ"));
                        }
                    }
                }
            }

            // Areas that are visible but have no cursor input and no zoomed view return false
            // without any validity check.
            return zoomEnabled;
        }

        /// <summary>
        /// Returns the stored area rectangle, enlarged by one pixel.
        /// </summary>
        /// <returns>Returns area rectangle.</returns>
        internal RectangleF GetAreaPosition()
        {
            RectangleF areaRect = _InitialPosition;
            // Adds one pixel to width and height. An initial area of 0,0,100,50 gives 0,0,101,51.
            // ExtendInnerPlotArea, GetPlotRectangle and the single-axis tile panels use this
            // enlarged rectangle.
            areaRect.Height += 1;
            areaRect.Width += 1;
            return areaRect;
        }

        /// <summary>
        /// Returns the stored plot area rectangle.
        /// </summary>
        /// <returns>Returns plot area rectangle.</returns>
        internal RectangleF GetSavedChartBounds()
        {
            return _InitialPlotAreaPosition;
        }

        /// <summary>
        /// Gets the number of X axis sections.
        /// </summary>
        internal int GetXSections()
        {
            // Page count of the primary horizontal handler. GetAxisHandlerForSection returns null
            // when no primary handler sits on Top or Bottom, so the property access would then
            // throw.
            return GetAxisHandlerForSection(AxisSection.Horizontal).PageCount;
        }

        /// <summary>
        /// Returns the number of Y sections.
        /// </summary>
        internal int GetYSections()
        {
            return GetAxisHandlerForSection(AxisSection.Vertical).PageCount;
        }

        /// <summary>
        /// Returns the zoom engine object.
        /// </summary>
        internal PropertyBag GetEngine()
        {
            return _Engine;
        }

        /// <summary>
        /// Returns the state table of the current chart.
        /// </summary>
        internal Hashtable GetStateTable()
        {
            // The state key is derived from the chart alone, not from the area, so all areas of
            // one chart reach the same table.
            return _Engine.GetAreaStates(_Engine.GetStateKey(GetChart()));
        }

        /// <summary>
        /// Returns the hash name of the area.
        /// </summary>
        internal string GetAreaHashName()
        {
            return _Engine.GetAreaHashName(_Area);
        }

        #endregion

        #region Saved and Initial position manipulation methods.

        /// <summary>
        /// Restores saved area position.
        /// </summary>
        internal void RestoreZoomState()
        {
            // Restore state saved earlier
            if (_Engine.GetAreaField(_Area, ZoomFields.AreaSaved) != null && (bool)_Engine.GetAreaField(_Area, ZoomFields.AreaSaved))
            {
                // Reached only when the AreaSaved field exists and holds true. The null test runs
                // first so the bool cast does not fail on an area that was never saved. The three
                // rectangles are parsed from the string form SaveZoomState writes.
                ZoomPosition.FromRectangleF(ChartRenderingHelper.ParseRectangleF((string)_Engine.GetAreaField(_Area, ZoomFields.AreaPosition)));
                ZoomPlotPosition.FromRectangleF(ChartRenderingHelper.ParseRectangleF((string)_Engine.GetAreaField(_Area, ZoomFields.AreaPlotPosition)));
                ZoomInnerPosition.FromRectangleF(ChartRenderingHelper.ParseRectangleF((string)_Engine.GetAreaField(_Area, ZoomFields.AreaInnerPosition)));

                // Each axis handler then loads its own saved zoom after the area rectangles are in
                // place.
                foreach (AxisZoomState axisState in AxisHandlers)
                {
                    axisState.LoadZoomState();
                }
            }
        }

        /// <summary>
        /// Saves area plot area position.
        /// </summary>
        internal void SaveZoomState()
        {
            // Rectangles are stored as strings through RectangleFToString so that RestoreZoomState
            // can read them back with ParseRectangleF.
            _Engine.SetAreaField(_Area, ZoomFields.AreaPosition, ChartRenderingHelper.RectangleFToString(ZoomPosition.ToRectangleF()));
            _Engine.SetAreaField(_Area, ZoomFields.AreaPlotPosition, ChartRenderingHelper.RectangleFToString(ZoomPlotPosition.ToRectangleF()));
            _Engine.SetAreaField(_Area, ZoomFields.AreaInnerPosition, ChartRenderingHelper.RectangleFToString(ZoomInnerPosition.ToRectangleF()));
            // This flag gates RestoreZoomState, so it is set together with the three rectangle
            // fields.
            _Engine.SetAreaField(_Area, ZoomFields.AreaSaved, true);
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // Only zoomed axes write their state here; an unzoomed handler writes nothing
                // during this call.
                if (axisState.IsZoomed)
                {
                    axisState.SaveZoomState();
                }
            }

            // The area's hash name is stored with its fields.
            _Engine.SetAreaField(_Area, ZoomFields.AreaHashName, GetAreaHashName());
        }
        #endregion

        #region Area manipulation methods.

        /// <summary>
        /// Stores current area and axis position.
        /// </summary>
        internal void PrepareLayout()
        {
            // Making sure that position is not auto.
            _InitialPosition = _Area.Position.ToRectangleF();
            // The relative rectangle is read into _InitialPosition before Auto is cleared.
            // Clearing Auto keeps the area's position fixed for the later zoom layout.
            _Area.Position.Auto = false;
            // Plot area rectangle read while still relative; it is scaled to chart pixels below.
            _InitialPlotAreaPosition = _Area.PlotAreaPosition.ToRectangleF();

            // The inner plot position is also fixed before it is captured into ZoomInnerPosition.
            _Area.InnerPlotPosition.Auto = false;

            // Capture current position
            CopyElementPosition(_Area.Position, ZoomPosition);
            // The current positions become the starting zoom layout. RestoreZoomState can later
            // overwrite them with saved values.
            CopyElementPosition(_Area.InnerPlotPosition, ZoomInnerPosition);
            CopyElementPosition(_Area.PlotAreaPosition, ZoomPlotPosition);

            // Get absolute positions relative to the chart.
            _InitialPosition = ChartRenderingHelper.ScaleRectangleF(
                GetChartBounds(),
                _InitialPosition);

            // Both stored rectangles are converted from relative values to pixels over the full
            // chart bounds from GetChartBounds.
            _InitialPlotAreaPosition = ChartRenderingHelper.ScaleRectangleF(
                GetChartBounds(),
                _InitialPlotAreaPosition);

            // The area border is hidden while the zoom layout is prepared.
            _Area.BorderColor = Color.Transparent;

            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // An axis captures its state when it is already zoomed, or when the engine has any
                // non-empty active command. An axis that a command is about to zoom therefore also
                // gets its state captured.
                if (axisState.IsZoomed || !String.IsNullOrEmpty(_Engine.ActiveCommand))
                {
                    axisState.CaptureAxisState();
                }
            }
        }

        /// <summary>
        /// Applies the saved zoom layout to the area.
        /// </summary>
        internal void ApplyZoomLayout()
        {
            // Marks this helper as the area currently laid out. EndLayoutPass clears the mark, so
            // the two calls must be paired.
            _Engine.AreaBeingZoomed = this;
            // The area is recalculated while auto layout is off. Auto layout is switched back on
            // before the stored zoom is applied.
            _Area.DisableAutoLayout();
            _Area.ReCalc();
            _Area.EnableAutoLayout();
            // Saved rectangles replace the captured ones only when AreaSaved is set; otherwise the
            // Zoom* values from PrepareLayout stay.
            RestoreZoomState();
            // The backup is taken before the zoom rectangles are written into the area, so
            // EndLayoutPass returns the area to its placement from before this call.
            BackupElementPositions();

            // The area, inner plot and plot positions take the zoom layout.
            _Area.Position.FromRectangleF(ZoomPosition.ToRectangleF());
            _Area.InnerPlotPosition.FromRectangleF(ZoomInnerPosition.ToRectangleF());
            _Area.PlotAreaPosition.FromRectangleF(ZoomPlotPosition.ToRectangleF());

            // The pixel rectangles are recomputed from the zoom rectangles, so GetAreaPosition and
            // GetSavedChartBounds match the layout just applied.
            _InitialPosition = ChartRenderingHelper.ScaleRectangleF(GetChartBounds(), ZoomPosition.ToRectangleF());
            _InitialPlotAreaPosition = ChartRenderingHelper.ScaleRectangleF(GetChartBounds(), ZoomPlotPosition.ToRectangleF());

            // Save and clear the area border
            _BorderColor = _Area.BorderColor;
            // The current border color is stored in _BorderColor first, so EndLayoutPass can
            // restore it.
            _Area.BorderColor = Color.Transparent;

            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // Each axis handler puts back its own state after the area layout is set.
                axisState.RestoreAxisState();
            }
        }

        /// <summary>
        /// Ends the layout pass and restores the area.
        /// </summary>
        internal void EndLayoutPass()
        {
            // Undoes ApplyZoomLayout: the positions come from the backup, the border color from
            // _BorderColor, and the engine's current area is cleared.
            RestoreElementPositions();
            _Area.BorderColor = _BorderColor;
            _Engine.AreaBeingZoomed = null;
        }

        /// <summary>
        /// Backs up the area position and inner plot position.
        /// </summary>
        internal void BackupElementPositions()
        {
            // Copies into the existing backup objects, so each call replaces the values a later
            // restore will use. Only Position and InnerPlotPosition are kept.
            CopyElementPosition(_Area.Position, PositionBackup);
            CopyElementPosition(_Area.InnerPlotPosition, InnerPositionBackup);
        }

        /// <summary>
        /// Restores the backed up area position and inner plot position.
        /// </summary>
        internal void RestoreElementPositions()
        {
            CopyElementPosition(PositionBackup, _Area.Position);
            CopyElementPosition(InnerPositionBackup, _Area.InnerPlotPosition);
        }

        /// <summary>
        /// Lays out the area in zoomed state.
        /// </summary>
        /// <param name="position">Position to be used.</param>
        /// <param name="plotPosition">Plot position to be used.</param>
        internal void RenderZoomedArea(RectangleF position, RectangleF plotPosition)
        {
            // Point the engine to the area being rendered
            _Engine.AreaBeingZoomed = this;

            // Store states
            CopyElementPosition(_Area.Position, PositionBackup);
            CopyElementPosition(_Area.InnerPlotPosition, InnerPositionBackup);
            // The plot area position is zeroed with Auto off before the layout pass, while the two
            // other positions are kept in the backups.
            _Area.PlotAreaPosition.SetPositionNoAuto(0f, 0f, 0f, 0f);

            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // Each axis snapshots its view and saves its line color before layout, so
                // RestoreAxisViews can undo both.
                axisState.CaptureSnapshots();
                axisState.SaveLineColor();
            }

            // Save used border Color
            _BorderColor = _Area.BorderColor;

            // The FirstRender state is on only for the layout call and is cleared in finally. An
            // exception from LayoutArea therefore does not leave the engine in that state.
            _Engine.SetState(ZoomEngineState.FirstRender, true);
            try
            {
                // The area is laid out against a 1 by 1 size.
                _Engine.LayoutArea(_Area, new Size(1, 1));
            }
            finally
            {
                _Engine.SetState(ZoomEngineState.FirstRender, false);
            }

            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // After layout, each axis applies its label fit and then reads the intervals the
                // chart computed during that layout.
                axisState.ApplyLabelFit();
                axisState.CaptureIntervalsFromChart();
            }
        }

        /// <summary>
        /// Recalculates the area and its zoomed axes.
        /// </summary>
        internal void RecalculateZoomedAxes()
        {
            // The chart's legacyZoomRender flag is saved first, so the finally block puts it back
            // even when ReCalc, Scroll or Zoom throws.
            bool legacyZoomRender = GetChart().legacyZoomRender;
            try
            {
                // Auto layout is off while the area is recalculated and the views are re-applied.
                _Area.DisableAutoLayout();
                _Area.ReCalc();

                // Recalculate each axes manually
                foreach (Axis axis in _Area.Axes)
                {
                    // Each zoomed view is scrolled to its own position and zoomed again with its
                    // own position, size and size type. Unzoomed axes are left as they are.
                    if (axis.View.IsZoomed)
                    {
                        axis.View.Scroll(axis.View.Position);
                        axis.View.Zoom(axis.View.Position, axis.View.Size, axis.View.SizeType);
                    }
                }
                // The flag is forced on only while auto layout is switched back on, and the
                // finally block restores the saved value.
                GetChart().legacyZoomRender = true;
                _Area.EnableAutoLayout();
            }
            finally
            {
                GetChart().legacyZoomRender = legacyZoomRender;
            }
        }

        /// <summary>
        /// Restores area to initial position.
        /// </summary>
        internal void RestoreAxisViews()
        {
            // Counterpart of RenderZoomedArea: the backed-up positions return to the area first.
            CopyElementPosition(PositionBackup, _Area.Position);
            CopyElementPosition(InnerPositionBackup, _Area.InnerPlotPosition);
            
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                // Per axis, the view position goes back to the saved value, then the zoom is
                // released and the saved line color restored.
                axisState.Axis.View.Position = axisState.SavedViewPosition;
                axisState.ReleaseZoom();
                axisState.RestoreLineColor();
            }

            // The border color saved in RenderZoomedArea is restored, and the engine no longer
            // points to this area.
            _Area.BorderColor = _BorderColor;
            _Engine.AreaBeingZoomed = null;
        }

        /// <summary>
        /// Renders the area into a scratch graphics object.
        /// </summary>
        internal void RenderChartGraphics()
        {
            // Renders the area onto a 1 by 1 bitmap that is disposed at once. The drawn pixels are
            // discarded; only effects of the render on the area and chart objects remain.
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics gr = Graphics.FromImage(bmp))
                {
                    _Area.Render(ChartRenderingHelper.CreateChartGraphics(gr, _Chart));
                }
            }
        }

        /// <summary>
        /// Returns axis handler for the requested axis.
        /// </summary>
        /// <param name="axisPosition">Axis position.</param>
        /// <returns>Axis handler of this axis.</returns>
        internal AxisZoomState FindAxisHandler(AxisPosition axisPosition)
        {
            // Returns the first handler on the given side, or null. GetScrollBarRectangle and
            // GetScrollBarButtonRectangle use the result without a null check.
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                if (axisState.AxisPosition == axisPosition)
                {
                    return axisState;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the corresponding axis.
        /// </summary>
        /// <param name="area">Area being used.</param>
        /// <param name="position">Position of axis to be fetched.</param>
        /// <returns>Axis for requested area and position</returns>
        internal Axis FindAxisByPosition(ChartArea area, AxisPosition position)
        {
            // Linear search over the area's axes; null when no axis sits at the position.
            foreach (Axis axis in area.Axes)
            {
                if (axis.AxisPosition == position)
                {
                    return axis;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the corresponding axis.
        /// </summary>
        /// <param name="area">Area being used.</param>
        /// <param name="orientation">Orientation of axis to be fetched.</param>
        /// <returns>Axis for requested area and position</returns>
        internal Axis FindAxisInSection(ChartArea area, AxisSection orientation)
        {
            // Axes are checked in Axes order. The first axis on the requested sides whose type
            // name lacks the decoded text is returned, or null when none matches.
            foreach (Axis axis in area.Axes)
            {

                AxisPosition axisPos = axis.AxisPosition;
                switch (orientation)
                {
                    case AxisSection.Horizontal:
                        if (axisPos == AxisPosition.Bottom || axisPos == AxisPosition.Top)
                        {
                            // The type name is tested as text, so only axis types whose names lack
                            // that decoded text qualify.
                            if (axis.Type.ToString().IndexOf(StringDecoder.Decode("ᒛ")) == -1)
                            {
                                return axis;
                            }
                        }
                        break;
                    case AxisSection.Vertical:
                        if (axisPos == AxisPosition.Left || axisPos == AxisPosition.Right)
                        {
                            if (axis.Type.ToString().IndexOf(StringDecoder.Decode("ᒛ")) == -1)
                            {
                                return axis;
                            }
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the axis handler that corresponds to the primary axis in specified orientation.
        /// </summary>
        /// <param name="orientation">Axis orientation.</param>
        /// <returns>Corresponding axis handler.</returns>
        internal AxisZoomState GetAxisHandlerForSection(AxisSection orientation)
        {
            // Only handlers of primary axes qualify. Bottom or Top count as horizontal and Left or
            // Right as vertical, so the match depends on where the axis sits, not on its name.
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                if (axisState.AxisType == AxisType.Primary)
                {
                    AxisPosition axisPos = axisState.AxisPosition;
                    switch (orientation)
                    {
                        case AxisSection.Horizontal:
                            if (axisPos == AxisPosition.Bottom || axisPos == AxisPosition.Top)
                            {
                                return axisState;
                            }
                            break;
                        case AxisSection.Vertical:
                            if (axisPos == AxisPosition.Left || axisPos == AxisPosition.Right)
                            {
                                return axisState;
                            }
                            break;
                    }
                }
            }
            // Null when no primary handler sits on the requested sides. Most callers in this class
            // use the result without a check.
            return null;
        }

        /// <summary>
        /// Returns the chart image size.
        /// </summary>
        internal SizeF GetChartSize()
        {
            // The integer picture size is widened to SizeF for the chart bounds.
            return new Size(_Chart.ChartPicture.Width, _Chart.ChartPicture.Height);
        }

        /// <summary>
        /// Returns the chart image rectangle.
        /// </summary>
        internal RectangleF GetChartBounds()
        {
            // Chart bounds always start at 0,0, so scaled rectangles are in chart pixels.
            return new RectangleF(new PointF(0, 0), GetChartSize());
        }

        /// <summary>
        /// Extends the rectangle to the space between the area edge and the plot area on the axis side.
        /// </summary>
        private RectangleF ExtendInnerPlotArea(RectangleF retVal, Axis axis)
        {
            // Keeps retVal's extent along the axis and replaces the cross extent with the strip
            // between the area edge and the plot edge. For example, with area left 10 and plot
            // left 60, a Left axis gives X 10 and Width 50, while Y and Height stay from retVal.
            RectangleF areaRect = GetAreaPosition();
            RectangleF plotRect = GetSavedChartBounds();
            // Any other position leaves retVal unchanged.
            switch (axis.AxisPosition)
            {
                case AxisPosition.Left:
                    retVal.X = areaRect.Left;
                    retVal.Width = plotRect.Left - areaRect.Left;
                    break;
                case AxisPosition.Right:
                    retVal.X = plotRect.Right;
                    retVal.Width = areaRect.Right - plotRect.Right;
                    break;
                case AxisPosition.Top:
                    retVal.Y = areaRect.Top;
                    retVal.Height = plotRect.Top - areaRect.Top;
                    break;
                case AxisPosition.Bottom:
                    retVal.Y = plotRect.Bottom;
                    retVal.Height = areaRect.Bottom - plotRect.Bottom;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the axis rectangle based on the plot rectangle.
        /// </summary>
        /// <param name="axis">Axis to be used.</param>
        /// <returns>Calculated axis rectangle.</returns>
        internal Rectangle GetAxisRectangle(Axis axis)
        {
            // Starts from the zoom-sized plot rectangle, so the strip runs over the full zoomed
            // range of the axis and not only the visible part.
            RectangleF unalignedPlotArea = ExtendInnerPlotArea(GetPlotRectangle(), axis);
            return Rectangle.Round(unalignedPlotArea);
        }

        /// <summary>
        /// Calculates the plot rectangle, sized by the zoomed axes.
        /// </summary>
        internal Rectangle GetPlotRectangle()
        {
            // The rectangle starts as the visible inner plot and grows to the full zoomed range in
            // each zoomed direction.
            Rectangle innerPlot = GetInnerPlotRectangle();
            Rectangle result = innerPlot;
            bool horizontalZoomed = false;
            bool verticalZoomed = false;
            // A zoomed horizontal axis keeps the left edge and takes the full range in pixels as
            // width. An inner plot of 50,20,400,300 with FullRangePixels 1200 gives width 1200.
            if (GetAxisHandlerForSection(AxisSection.Horizontal).IsZoomed)
            {
                result.Width = GetAxisHandlerForSection(AxisSection.Horizontal).FullRangePixels;
                horizontalZoomed = true;
            }
            if (GetAxisHandlerForSection(AxisSection.Vertical).IsZoomed)
            {
                // A zoomed vertical axis keeps the bottom edge and grows upward. With Y 20, Height
                // 300 and FullRangePixels 900, Y becomes 20+(300-900) = -580 and Height 320-(-580)
                // = 900.
                result.Y = result.Y + (result.Height - GetAxisHandlerForSection(AxisSection.Vertical).FullRangePixels);
                result.Height = innerPlot.Bottom - result.Y;
                verticalZoomed = true;
            }

            // Only one axis is zoomed, use the area extent for the other one
            if (horizontalZoomed != verticalZoomed)
            {
                // When exactly one direction is zoomed, the other direction takes the extent of
                // the area rectangle, including the extra pixel from GetAreaPosition.
                Rectangle areaRect = Rectangle.Round(GetAreaPosition());
                if (horizontalZoomed)
                {
                    result.Y = areaRect.Y;
                    result.Height = areaRect.Height;
                }
                if (verticalZoomed)
                {
                    result.X = areaRect.X;
                    result.Width = areaRect.Width;
                }
            }
            return result;
        }

        /// <summary>
        /// Shrinks the rectangle by the axis line width.
        /// </summary>
        /// <param name="axis">Axis being used.</param>
        /// <param name="rect">Rectangle to be adjusted.</param>
        private void InflateByAxisLine(Axis axis, ref RectangleF rect)
        {
            int lineWidth = 0;

            if (axis.LineStyle != ChartDashStyle.NotSet)
            {
                lineWidth = axis.LineWidth;
            }

            if (axis.MajorTickMark.BorderStyle != ChartDashStyle.NotSet)
            {
                lineWidth = Math.Max(axis.MajorTickMark.BorderWidth, lineWidth);
            }

            // Horizontal axes shrink the rectangle in X on both sides: width 400 and lineWidth 2
            // give X+2 and width 396. Vertical axes shrink Y and height the same way.
            if (axis.AxisPosition == AxisPosition.Top || axis.AxisPosition == AxisPosition.Bottom)
            {
                rect.Inflate(-lineWidth, 0f);
                return;
            }
            rect.Inflate(0f, -lineWidth);
        }

        /// <summary>
        /// Calculates the inner plot area bounds.
        /// </summary>
        internal Rectangle GetInnerPlotRectangle()
        {
            // Starts from the saved plot rectangle in pixels and trims it by which primary axes
            // are zoomed.
            RectangleF pos = GetSavedChartBounds();
            AxisZoomState xAxis = GetAxisHandlerForSection(AxisSection.Horizontal);
            AxisZoomState yAxis = GetAxisHandlerForSection(AxisSection.Vertical);
            // With both axes zoomed, the area border width is removed on every side if a border
            // style is set. With one axis zoomed, that axis's line or tick width is removed along
            // it. With none zoomed, the rectangle is only rounded.
            if (xAxis.IsZoomed && yAxis.IsZoomed)
            {
                if (_Area.BorderStyle != ChartDashStyle.NotSet)
                {
                    // Border is already included in the position
                    float borderWidth = _Area.BorderWidth;
                    pos.Inflate(-borderWidth, -borderWidth); 
                }
            }
            else if (xAxis.IsZoomed)
            {
                InflateByAxisLine(xAxis.Axis, ref pos);
            }
            else if (yAxis.IsZoomed)
            {
                InflateByAxisLine(yAxis.Axis, ref pos);
            }

            return Rectangle.Round(pos);
        }

        /// <summary>
        /// Calculates the axis bounds based on the inner plot rectangle.
        /// </summary>
        /// <param name="axis">Axis to be calculated.</param>
        /// <returns>Axis rectangle.</returns>
        internal Rectangle GetAxisBounds(Axis axis)
        {
            // Unlike GetAxisRectangle this starts from the unzoomed inner plot, so it gives the
            // visible strip of the axis. AddTilePanels uses it as the axis panel bounds.
            RectangleF unalignedPlotArea = ExtendInnerPlotArea(GetInnerPlotRectangle(), axis);
            return Rectangle.Round(unalignedPlotArea);
        }

        /// <summary>
        /// Gets the axis scroll bar position.
        /// </summary>
        /// <param name="position">Position of axis.</param>
        /// <returns>Scroll bar rectangle.</returns>
        internal Rectangle GetScrollBarRectangle(AxisPosition position)
        {
            // The scroll bar position is relative; it is scaled to chart pixels, rounded, and
            // given one extra pixel of height.
            RectangleF scrollBarRelatetive = FindAxisHandler(position).Axis.ScrollBar.GetScrollBarPosition();
            Rectangle absRect = Rectangle.Round(ChartRenderingHelper.ScaleRectangleF(GetChartBounds(), scrollBarRelatetive));
            absRect.Height += 1;
            return absRect;
        }

        /// <summary>
        /// Gets the axis scroll bar button position.
        /// </summary>
        /// <param name="position">Position of axis.</param>
        /// <param name="buttonType">Type of the scroll bar button.</param>
        /// <returns>Button rectangle.</returns>
        internal Rectangle GetScrollBarButtonRectangle(AxisPosition position, ScrollBarButtonType buttonType)
        {
            AxisScrollBar scrollBar = FindAxisHandler(position).Axis.ScrollBar;
            RectangleF scrollBarRelatetive = scrollBar.GetScrollBarPosition();
            // The button position is computed relative to the scroll bar rectangle and then scaled
            // to chart pixels. No pixel is added here.
            RectangleF buttonPos = scrollBar.GetScrollBarButtonPositionRelativeToScrollBar(scrollBarRelatetive, buttonType);
            Rectangle absRect = Rectangle.Round(ChartRenderingHelper.ScaleRectangleF(GetChartBounds(), buttonPos));
            return absRect;
        }

        /// <summary>
        /// Stores internal area position information.
        /// </summary>
        internal void StoreZoomFields()
        {
            // Writes the zoom and inner rectangles under decoded keys in the chart's shared state
            // table. Each axis then stores its view, and SaveZoomState finally writes the engine's
            // area fields.
            GetStateTable()[StringDecoder.Decode("ᓙᓘᓜ")] = ChartRenderingHelper.RectangleFToString(ZoomPosition.ToRectangleF());
            GetStateTable()[StringDecoder.Decode("ᓙᓘᓜᓒᓗᓝ")] = ChartRenderingHelper.RectangleFToString(ZoomInnerPosition.ToRectangleF());
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                axisState.SaveViewToProperties();
            }
            SaveZoomState();
        }

        /// <summary>
        /// Recalculates the area using the stored zoom of each axis.
        /// </summary>
        internal void RefreshZoomedLayout()
        {
            // Same steps as RecalculateZoomedAxes, but each handler applies its own stored zoom.
            // The flag is on while auto layout is switched back on and is set to false afterwards.
            _Area.DisableAutoLayout();
            _Area.ReCalc();
            foreach (AxisZoomState axisState in AxisHandlers)
            {
                axisState.ApplyStoredZoom();
            }
            GetChart().legacyZoomRender = true;
            _Area.EnableAutoLayout();
            GetChart().legacyZoomRender = false;
        }

        /// <summary>
        /// Sets the current section of both axes.
        /// </summary>
        /// <param name="xIndex">Horizontal section index.</param>
        /// <param name="yIndex">Vertical section index.</param>
        internal void SetScrollPosition(int xIndex, int yIndex)
        {
            // Moves both primary handlers to the given pages, then records in the engine's
            // EdgeFlags whether each direction is at its first or last page.
            GetAxisHandlerForSection(AxisSection.Horizontal).SetPage(xIndex);
            GetAxisHandlerForSection(AxisSection.Vertical).SetPage(yIndex);
            // Keys 2 and 4 mark the first page of X and Y; keys 8 and 16 mark the last. With
            // PageCount 5, xIndex 4 sets key 8, and because of >= any index past the end sets it
            // as well.
            _Engine.EdgeFlags[2] = xIndex == 0;
            _Engine.EdgeFlags[4] = yIndex == 0;
            _Engine.EdgeFlags[8] = xIndex >= GetAxisHandlerForSection(AxisSection.Horizontal).PageCount - 1;
            _Engine.EdgeFlags[16] = yIndex >= GetAxisHandlerForSection(AxisSection.Vertical).PageCount - 1;
        }

        /// <summary>
        /// Restores the axis snapshots of zoomed axes.
        /// </summary>
        internal void ResetScrollBars()
        {
            // Only zoomed primary axes restore their snapshots. RenderTileGrid calls this after
            // each page so the next SetScrollPosition starts from the same axis state.
            AxisZoomState axisState = GetAxisHandlerForSection(AxisSection.Horizontal);
            if (axisState.IsZoomed)
            {
                axisState.RestoreSnapshots(true);
            }
            axisState = GetAxisHandlerForSection(AxisSection.Vertical);
            if (axisState.IsZoomed)
            {
                axisState.RestoreSnapshots(true);
            }
        }
        #endregion

        #region Other supporting methods

        /// <summary>
        /// Copies the position and size of one element position into another.
        /// </summary>
        /// <param name="captureFrom">Properties of this element will be read.</param>
        /// <param name="captureTo">Element position where properties should be saved.</param>
        internal ElementPosition CopyElementPosition(ElementPosition captureFrom, ElementPosition captureTo)
        {

            // A null target gets a new ElementPosition, reachable only through the return value.
            // The callers in this class pass an existing target and ignore the return.
            if (captureTo == null)
            {
                captureTo = new ElementPosition();
            }
            // Both the rectangle and the SizeTypePosition setting are copied.
            captureTo.FromRectangleF(captureFrom.ToRectangleF());
            captureTo.SizeTypePosition = captureFrom.SizeTypePosition;
            return captureTo;
        }

        /// <summary>
        /// Creates the state objects of all area axes.
        /// </summary>
        internal List<AxisState> CreateAxisStates()
        {
            // One state per axis, in Axes order. ApplyAxisStates writes them back in list order.
            List<AxisState> axisStates = new List<AxisState>();
            foreach (Axis axis in _Area.Axes)
            {
                axisStates.Add(new AxisState(axis));
            }
            return axisStates;
        }

        /// <summary>
        /// Writes the stored states back to the axes.
        /// </summary>
        internal void ApplyAxisStates(List<AxisState> axisStates)
        {
            // Each state writes itself back to the axis it was created from.
            foreach (AxisState state in axisStates)
            {
                state.WriteToAxis();
            }
        }

        /// <summary>
        /// Crops the image to the specified bounds.
        /// </summary>
        /// <param name="image">Image bitmap.</param>
        /// <param name="bounds">Cropping bounds.</param>
        private Bitmap CropImage(Bitmap image, Rectangle bounds)
        {
            try
            {
                // The source is drawn shifted by the negative bounds origin, so pixel (bounds.X,
                // bounds.Y) lands at 0,0. Parts of the tile outside the source image stay
                // transparent, as a new bitmap starts that way.
                Bitmap newImage = new Bitmap(bounds.Width, bounds.Height);
                using (Graphics g = Graphics.FromImage(newImage))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.DrawImageUnscaled(image, -bounds.X, -bounds.Y);
                }
                // When the engine asks for it, the engine's transparent color becomes see-through
                // in the tile.
                if (_Engine.MakeTransparent)
                {
                    newImage.MakeTransparent(PropertyBag.TransparentColor);
                }
                return newImage;
            }
            catch (ArgumentException)
            {
                // A zero or negative bounds size makes the Bitmap constructor throw
                // ArgumentException, and the result is then null.
                return null;
            }
        }

        /// <summary>
        /// Crops the image to the plot rectangle.
        /// </summary>
        internal Bitmap CropToPlotArea(Bitmap image)
        {
            // Uses the zoom-sized plot rectangle, so the tile covers the full zoomed range and not
            // only the visible window.
            Rectangle bounds = GetPlotRectangle();
            return CropImage(image, bounds);
        }

        /// <summary>
        /// Crops the image to the axis rectangle.
        /// </summary>
        /// <param name="image">Image bitmap.</param>
        /// <param name="axis">Axis to be used.</param>
        internal Bitmap CropToAxis(Bitmap image, Axis axis)
        {
            // Crops to the axis strip that runs over the full zoomed length.
            Rectangle bounds = GetAxisRectangle(axis);
            return CropImage(image, bounds);
        }

        /// <summary>
        /// Returns the cropped plot image as PNG stream.
        /// </summary>
        internal MemoryStream GetPlotImageStream(Bitmap image)
        {
            // The stream is not rewound after Save and is returned open; the caller owns and
            // disposes it.
            MemoryStream mapStream = new MemoryStream();
            using (Bitmap newImage = CropToPlotArea(image))
            {
                newImage.Save(mapStream, ImageFormat.Png);
            }
            return mapStream;
        }

        /// <summary>
        /// Returns the cropped axis image as PNG stream.
        /// </summary>
        /// <param name="image">Source image bitmap.</param>
        /// <param name="axis">Axis to be used.</param>
        internal MemoryStream GetAxisImageStream(Bitmap image, Axis axis)
        {
            // A null crop result is allowed by using and leaves the returned stream empty.
            MemoryStream mapStream = new MemoryStream();
            using (Bitmap newImage = CropToAxis(image, axis))
            {
                if (newImage != null)
                {
                    newImage.Save(mapStream, ImageFormat.Png);
                }
            }
            return mapStream;
        }

        /// <summary>
        /// Cuts the image into plot and axis tiles with their image maps.
        /// </summary>
        internal List<ChartImageInfo> BuildImageTiles(Bitmap image, bool includeAxes)
        {
            // The plot tile always comes first in the list, followed by any axis tiles.
            List<ChartImageInfo> resultMaps = new List<ChartImageInfo>();

            // First plot image cut
            ChartImageInfo plotMap = new ChartImageInfo();
            // The plot tile is identified by the area's client id.
            plotMap.GridId = GetClientIdForArea(GetArea());

            // The PNG is registered with the handler, and the returned URL gets a decoded suffix
            // plus the grid id appended.
            using (MemoryStream mapStream = GetPlotImageStream(image))
            {
                // Set image source
                plotMap.ImageUrl = ChartHttpHandler.RegisterBitmap(
                    GetChart(),
                    mapStream,
                    ChartImageType.Png,
                    String.Empty) + StringDecoder.Decode("ᒏᓐᓛᓒᓍᒦ") + plotMap.GridId;
            }
            // Set image map
            plotMap.ImageMap = BuildImageMap(GetPlotRectangle());
            // The image map uses the same plot rectangle as the crop, so map areas line up with
            // the tile's pixels.
            resultMaps.Add(plotMap);

            // Axis tiles are added only when includeAxes is set and both primary axes are zoomed.
            // Of those, only visible axes whose Crossing is NaN are cut.
            if (includeAxes && GetAxisHandlerForSection(AxisSection.Vertical).IsZoomed && GetAxisHandlerForSection(AxisSection.Horizontal).IsZoomed)
            {
                foreach (Axis axis in GetArea().Axes)
                {
                    if (axis.Visible && double.IsNaN(axis.Crossing))
                    {
                        // Get Axis Map
                        ChartImageInfo axisMap = new ChartImageInfo();
                        // The axis grid id is the area id plus the axis index in Axes, from
                        // BuildClientId.
                        axisMap.GridId = BuildClientId(GetArea(), axis);
                        using (MemoryStream mapStream = GetAxisImageStream(image, axis))
                        {
                            axisMap.ImageUrl = ChartHttpHandler.RegisterBitmap(
                                GetChart(),
                                mapStream,
                                ChartImageType.Png,
                                String.Empty) + StringDecoder.Decode("ᒏᓐᓛᓒᓍᒦ") + axisMap.GridId;
                        }
                        // Set image map
                        axisMap.ImageMap = BuildImageMap(GetAxisRectangle(axis));
                        // Each axis tile gets an image map cropped to the same axis rectangle as
                        // its image.
                        resultMaps.Add(axisMap);
                    }
                }
            }
            return resultMaps;
        }

        /// <summary>
        /// Returns the image map area string for the map area specified.
        /// </summary>
        /// <param name="map">Map area to be used.</param>
        /// <returns>Image map area string.</returns>
        private string GetImageMapArea(MapArea map)
        {
            // Builds one map entry from decoded fragments in a fixed order: the shape by
            // MapAreaShape, then the Href part only for a non-empty Href, then the ToolTip part
            // only for a non-empty ToolTip, then coordinates and any extra attributes.
            StringBuilder area = new StringBuilder(StringDecoder.Decode("ᒥᓊᓛᓎᓊᒉᓜᓑᓊᓙᓎᒦᒋ"), 120);
            if (map.Shape == MapAreaShape.Circle)
            {
                area.Append(StringDecoder.Decode("ᓌᓒᓛᓌᓕᓎᒋ"));
            }
            else if (map.Shape == MapAreaShape.Rectangle)
            {
                area.Append(StringDecoder.Decode("ᓛᓎᓌᓝᒋ"));
            }
            else if (map.Shape == MapAreaShape.Polygon)
            {
                area.Append(StringDecoder.Decode("ᓙᓘᓕᓢᒋ"));
            }
			
            if (map.Href.Length > 0)
            {
                area.Append(StringDecoder.Decode("ᒉᓑᓛᓎᓏᒦᒋ"));
                // The Href is upper-cased in invariant culture and checked for a decoded prefix;
                // on a match a decoded fragment is written before the Href.
                if (map.Href.ToUpper(CultureInfo.InvariantCulture).StartsWith(StringDecoder.Decode("ᓀᓀᓀᒗ")))
                {
                    area.Append(StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘ"));
                }
                area.Append(map.Href);
                area.Append(StringDecoder.Decode("ᒋ"));
            }
            if (map.ToolTip.Length > 0)
            {
                area.Append(StringDecoder.Decode("ᒉᓝᓒᓝᓕᓎᒦᒋ"));
                area.Append(map.ToolTip);
                area.Append(StringDecoder.Decode("ᒋ"));
            }
            area.Append(StringDecoder.Decode("ᒉᓌᓘᓘᓛᓍᓜᒦᒋ"));
            float[] coordinates = map.Coordinates;
            bool first = true;
            // Coordinates are rounded to integers and joined by a decoded separator, with none
            // before the first value; 10.4 and 20.6 become 10 and 21.
            foreach (float coord in coordinates)
            {
                float value = (float)coord;
                if (!first)
                {
                    area.Append(StringDecoder.Decode("ᒕ"));
                }
                first = false;
                area.Append((int)Math.Round(value));
            }
            area.Append(StringDecoder.Decode("ᒋ"));
            if (map.MapAreaAttributes.Length > 0)
            {
                area.Append(StringDecoder.Decode("ᒉ"));
                area.Append(map.MapAreaAttributes);
            }
            // A decoded default is appended only when the text so far lacks a decoded marker,
            // including a marker that came in through MapAreaAttributes.
            if (area.ToString().IndexOf(StringDecoder.Decode("ᓊᓕᓝᒦ")) == -1)
            {
                area.Append(StringDecoder.Decode("ᒉᓊᓕᓝᒦᒋᒋ"));
            }
            // The decoded closing fragment ends every entry.
            area.Append(StringDecoder.Decode("ᒘᒧ"));
            return area.ToString();
        }

        /// <summary>
        /// Transforms the map area to absolute coordinates moved by the specified offset.
        /// </summary>
        /// <param name="map">Map area to be moved.</param>
        /// <param name="graph">Graphics object.</param>
        /// <param name="offset">Move offset.</param>
        private void TransformMapArea(MapArea map, ChartGraphics graph, Point offset)
        {
            // Allocate space for new coordinates
            float[] newCoords = new float[map.Coordinates.Length];

            // Circle
            if (map.Shape == MapAreaShape.Circle)
            {
                // Get center point
                PointF center = graph.GetAbsolutePoint(new PointF(map.Coordinates[0], map.Coordinates[1]));
                // The center is made absolute and then moved by the negative offset, so
                // coordinates become relative to the crop rectangle's top-left corner.
                center.X -= offset.X;
                center.Y -= offset.Y;

                newCoords[0] = center.X;
                newCoords[1] = center.Y;

                // Calculate radius
                PointF edge = graph.GetAbsolutePoint(new PointF(map.Coordinates[0], 0.0f));
                // The radius is converted as the absolute X distance between two points one radius
                // apart at Y 0, so only the horizontal scale applies to it.
                PointF edge2 = graph.GetAbsolutePoint(new PointF(map.Coordinates[0] + map.Coordinates[2], 0.0f));
                newCoords[2] = edge2.X - edge.X;
            }

            // Rectangle
            else if (map.Shape == MapAreaShape.Rectangle)
            {
                // Get rectangle corners
                PointF topLeft = graph.GetAbsolutePoint(new PointF(map.Coordinates[0], map.Coordinates[1]));
                // Both corners are made absolute and moved by the offset.
                topLeft.X -= offset.X;
                topLeft.Y -= offset.Y;

                newCoords[0] = topLeft.X;
                newCoords[1] = topLeft.Y;

                PointF bottomRight = graph.GetAbsolutePoint(new PointF(map.Coordinates[2], map.Coordinates[3]));
                bottomRight.X -= offset.X;
                bottomRight.Y -= offset.Y;

                newCoords[2] = bottomRight.X;
                newCoords[3] = bottomRight.Y;

                // Avoid zero sized rectangles
                if ((int)Math.Round(newCoords[0]) == (int)Math.Round(newCoords[2]))
                {
                    // Corners that round to the same pixel would give a zero-width box, so the far
                    // edge is set to that rounded value plus one. For example, 12.3 and 12.4 both
                    // round to 12, and the right edge becomes 13.
                    newCoords[2] = (float)Math.Round(newCoords[2]) + 1;
                }
                if ((int)Math.Round(newCoords[1]) == (int)Math.Round(newCoords[3]))
                {
                    // Same rule for height.
                    newCoords[3] = (float)Math.Round(newCoords[3]) + 1;
                }
            }

            // Polygon
            else
            {
                // Transform each point to absolute coordinates:
                PointF point = PointF.Empty;
                PointF pointRelative = PointF.Empty;
                // Coordinates are read as X,Y pairs. With an odd count the last slot is never
                // written and stays 0 in newCoords.
                for (int index = 0; index < map.Coordinates.Length - 1; index += 2)
                {
                    // Transform from relative X,Y to absolute
                    pointRelative.X = map.Coordinates[index];
                    pointRelative.Y = map.Coordinates[index + 1];
                    // Each point is made absolute and then shifted by the crop offset like the
                    // other shapes.
                    point = graph.GetAbsolutePoint(pointRelative);

                    point.X -= offset.X;
                    point.Y -= offset.Y;
                    newCoords[index] = point.X;
                    newCoords[index + 1] = point.Y;
                }
            }

            // Assign transformed coordinates to the map area
            map.Coordinates = newCoords;
        }

        /// <summary>
        /// Returns copies of the map areas that intersect the crop area.
        /// </summary>
        /// <param name="cropArea">Cropping area absolute coordinates.</param>
        /// <returns>List of map areas in crop area coordinates.</returns>
        private ArrayList GetMapAreasInRectangle(Rectangle cropArea)
        {
            // The test rectangle sits at 0,0 with the crop size, because the map areas are shifted
            // by the crop origin before testing.
            Rectangle areaRect = new Rectangle(0, 0, cropArea.Width, cropArea.Height);
            ArrayList croppedAreas = new ArrayList();
            MapAreasCollection mapAreas = GetChart().MapAreas;
            for (int areaIndex = 0; areaIndex < mapAreas.Count; areaIndex++)
            {
                // Coordinates are rewritten on the result of Copy(), not on the chart's MapAreas
                // entry.
                MapArea map = mapAreas[areaIndex].Copy();

                // Transform map area coordinates to crop area rectangle
                TransformMapArea(map, GetChart().ChartPicture.common.graph, cropArea.Location);

                if (map.Shape == MapAreaShape.Rectangle)
                {
                    // A rectangle is kept when its LTRB box intersects the crop.
                    RectangleF rect = RectangleF.FromLTRB(map.Coordinates[0], map.Coordinates[1], map.Coordinates[2], map.Coordinates[3]);
                    if (rect.IntersectsWith(areaRect))
                    {
                        croppedAreas.Add(map);
                    }
                }
                else if (map.Shape == MapAreaShape.Circle)
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        // The third coordinate serves as both width and height of a box centered
                        // on the first two. Only the path's bounding box is tested, so a circle
                        // whose box overlaps the crop is kept.
                        RectangleF circle = new RectangleF(map.Coordinates[0], map.Coordinates[1], map.Coordinates[2], map.Coordinates[2]);
                        circle.X -= circle.Width / 2;
                        circle.Y -= circle.Height / 2;
                        path.AddEllipse(circle);
                        path.CloseAllFigures();

                        RectangleF bounds = path.GetBounds();
                        if (bounds.IntersectsWith(areaRect))
                        {
                            croppedAreas.Add(map);
                        }
                    }
                }
                else if (map.Shape == MapAreaShape.Polygon)
                {
                    // Any exception while building or testing the polygon path drops that map area
                    // without a message.
                    try
                    {
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // Create array of points
                            PointF[] points = new PointF[map.Coordinates.Length / 2];
                            int index = 0;
                            for (int coordIndex = 1; coordIndex < map.Coordinates.Length; coordIndex += 2)
                            {
                                points[index] = new PointF(map.Coordinates[coordIndex - 1], map.Coordinates[coordIndex]);
                                ++index;
                            }

                            // Check that polygon is not collapsed into one point
                            bool createPolygon = false;
                            // A polygon with no points, or whose points all lie within 0.1 pixel
                            // of the first one in both X and Y, is dropped. A single point always
                            // counts as collapsed.
                            if (points.Length > 0)
                            {
                                PointF firstPoint = points[0];
                                for (int pointIndex = 1; pointIndex < points.Length; ++pointIndex)
                                {
                                    if (Math.Abs(firstPoint.X - points[pointIndex].X) > 0.1 ||
                                        Math.Abs(firstPoint.Y - points[pointIndex].Y) > 0.1)
                                    {
                                        createPolygon = true;
                                        break;
                                    }
                                }
                            }

                            if (createPolygon)
                            {
                                // Create path
                                path.AddPolygon(points);
                                path.CloseAllFigures();
                                // Only a polygon whose path bounds touch the crop is kept.
                                if (path.GetBounds().IntersectsWith(areaRect))
                                {
                                    croppedAreas.Add(map);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return croppedAreas;
        }

        /// <summary>
        /// Builds the image map for the crop area.
        /// </summary>
        /// <param name="cropArea">Cropping area absolute coordinates.</param>
        /// <returns>Cropped image map string.</returns>
        internal string BuildImageMap(Rectangle cropArea)
        {
            // Candidates are moved into a MapAreasCollection so the chart can clip them. They are
            // then copied back into the ArrayList in the collection's order and rendered one after
            // another.
            ArrayList croppedAreas = GetMapAreasInRectangle(cropArea);
            MapAreasCollection croppedMapAreas = new MapAreasCollection();

            int areaIndex;
            for (areaIndex = 0; areaIndex < croppedAreas.Count; areaIndex++)
            {
                croppedMapAreas.Add((MapArea)croppedAreas[areaIndex]);
            }
            croppedAreas.Clear();

            // Clip back using chart
            _Chart.ClipMapAreas(croppedMapAreas);

            croppedAreas.AddRange(croppedMapAreas);
            // The temporary collection is emptied after its items are copied to the ArrayList.
            croppedMapAreas.Clear();

            // Render all found areas as image map string
            StringBuilder resultMap = new StringBuilder();
            foreach (MapArea map in croppedAreas)
            {
                // Entries are concatenated in order, with nothing added between them.
                resultMap.Append(GetImageMapArea(map));
            }

            return resultMap.ToString();
        }

        /// <summary>
        /// Gets all areas aligned with this area.
        /// </summary>
        internal List<ChartArea> GetAlignedChartAreas()
        {
            List<ChartArea> relatedAreas = new List<ChartArea>();
            // The area this one aligns to comes first, unless its name is empty or equals a
            // decoded value.
            if (!String.IsNullOrEmpty(_Area.AlignWithChartArea) && _Area.AlignWithChartArea != StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"))
            {
                relatedAreas.Add(GetChart().ChartAreas[_Area.AlignWithChartArea]);
            }

            // Every area that names this one in AlignWithChartArea is added next. If two areas
            // align with each other, the other area appears twice.
            foreach (ChartArea area in _Chart.ChartAreas)
            {
                if (_Area.Name == area.AlignWithChartArea)
                {
                    relatedAreas.Add(area);
                }
            }
            return relatedAreas;
        }

        /// <summary>
        /// Gets the client ids of the aligned areas as one string.
        /// </summary>
        internal string BuildAlignedAreaMaps()
        {
            string result = String.Empty;
            List<ChartArea> alignedAreas = GetAlignedChartAreas();
            if (alignedAreas != null)
            {
                // Each client id is followed by the decoded separator, the last one included.
                for (int i = 0; i < alignedAreas.Count; i++) 
                {
                    result += GetClientIdForArea(alignedAreas[i]);
                    if (i < alignedAreas.Count)
                    {
                        result += StringDecoder.Decode("ᓥᓧᓥ");
                    }
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Adds the zoom panel with scripts.
        /// </summary>
        internal void AddOverlayPanel()
        {
            // Always builds the panel with tiles, scroll bars and script.
            AddZoomPanel(true);
        }

        /// <summary>
        /// Creates the area panel and registers it with the chart.
        /// </summary>
        /// <param name="ajaxEnabled">True if the zoom scripts should be added.</param>
        internal void AddZoomPanel(bool ajaxEnabled)
        {
            // Create an empty control to be filled with script in the last step
            Panel borderPanel = new Panel();

            // Panel for areas being zoomed
            borderPanel.ID = GetClientIdForArea(GetArea()) + StringDecoder.Decode("ᒬᓘᓗᓝᓊᓒᓗᓎᓛ");

            // If area is in 3D mode do not add scripts to it.
            if (!_Area.Area3DStyle.Enable3D)
            {
                // 3D areas and calls with ajaxEnabled false get an empty panel. Otherwise the
                // order matters: tile panels first, then scroll bars, then RenderTileGrid, which
                // renders pages and returns the views it moved to their positions.
                if (ajaxEnabled)
                {
                    AddTilePanels(borderPanel);
                    AddScrollBarControls(borderPanel);
                    RenderTileGrid(borderPanel);
                }
            }

            // Register the controls created for this element
            if (GetChart().NeedsAjaxScriptManager())
            {
                // With the script manager, the panel stores the container's client id in a decoded
                // attribute, but only when ajaxEnabled is set. It is then handed to AddController
                // instead of being added to the container's controls.
                if (ajaxEnabled)
                {
                    borderPanel.Attributes[StringDecoder.Decode("ᓙᓊᓛᓎᓗᓝᓈᒬᓘᓗᓝᓊᓒᓗᓎᓛ")] = GetChart().GetAjaxDefinitionID().GetContainerControl().ClientID;
                }
                GetChart().GetAjaxDefinitionID().AddController(borderPanel);
                return;
            }
            // Without the script manager, the panel goes straight into the container's controls.
            GetChart().GetAjaxDefinitionID().GetContainerControl().Controls.Add(borderPanel);
        }

        /// <summary>
        /// Gets the client id of the area.
        /// </summary>
        internal string GetClientIdForArea(ChartArea area)
        {
            // A null axis gives the plain area id.
            return BuildClientId(area, null);
        }

        /// <summary>
        /// Gets the client id of the area or of one of its axes.
        /// </summary>
        internal string BuildClientId(ChartArea area, Axis axis)
        {
            // The id starts from the chart's ClientID whatever UseCallbacks returns. The chart's
            // unique area name follows after a decoded part.
            string hashName = _Engine.UseCallbacks() ? GetChart().ClientID : GetChart().ClientID;
			
            hashName = hashName + StringDecoder.Decode("ᒪᓛᓎᓊ") + GetChart().GetUniqueAreaName(area);

            if (axis != null)
            {
                // For an axis, its index in area.Axes is appended after a decoded part, found by
                // reference; Axes[2] adds the part and 2. An axis that is not in the area adds
                // nothing, which gives the area id.
                for (int i = 0; i < area.Axes.Length; i++)
                {
                    if (axis == area.Axes[i])
                    {
                        hashName = hashName + StringDecoder.Decode("ᒬᓑᓒᓕᓍ") + i.ToString();
                        break;
                    }
                }
            }

            return hashName;
        }

        /// <summary>
        /// Renders the neighbouring sections and registers their images and maps.
        /// </summary>
        /// <param name="borderPanel">Panel to use for border.</param>
        internal void RenderTileGrid(Panel borderPanel)
        {
            AxisZoomState xAxis = GetAxisHandlerForSection(AxisSection.Horizontal);
            AxisZoomState yAxis = GetAxisHandlerForSection(AxisSection.Vertical);
            int xSections = xAxis.PageCount;
            int ySections = yAxis.PageCount;

            StringBuilder scriptBuilder = new StringBuilder();

            // Nothing is rendered and no script is written when both axes have a single page. The
            // handlers are still disposed at the end.
            if (xSections > 1 || ySections > 1)
            {
                string loopPanePrefix = GetClientIdForArea(GetArea()) + StringDecoder.Decode("ᒸᓋᓓ");
                int startX = 0;
                int startY = 0;
                // Rendering starts at the current page of any multi-page axis and covers at most
                // three pages per direction. With xSections 10 and current page 8, X pages 8 and 9
                // are rendered.
                if (xSections > 1)
                {
                    startX = xAxis.CurrentPage;
                }
                if (ySections > 1)
                {
                    startY = yAxis.CurrentPage;
                }

                int sectionsToRender = 3;

                int endX = Math.Min(xSections, startX + sectionsToRender);
                int endY = Math.Min(ySections, startY + sectionsToRender);

                // Render loop panes.
                double xViewPosition = xAxis.Axis.View.Position;
                double yViewPosition = yAxis.Axis.View.Position;
                try
                {
                    GetChart().ChartPicture.isZoomRendering = true;
                    for (int currentXIndex = startX; currentXIndex < endX; currentXIndex++)
                    {
                        for (int currentYIndex = startY; currentYIndex < endY; currentYIndex++)
                        {
                            // For each page pair the views are moved, the area is rendered to a
                            // bitmap, and tiles with axis tiles included are cut from it.
                            SetScrollPosition(currentXIndex, currentYIndex);
                            using (Bitmap loopBmp = GetChart().RenderArea(GetArea()))
                            {
                                List<ChartImageInfo> maps = BuildImageTiles(loopBmp, true);

                                // Register map areas
                                foreach (ChartImageInfo map in maps)
                                {
                                    // Newlines in the map are encoded before it goes into the
                                    // script text.
                                    string imageMap = ChartRenderingHelper.EncodeNewlines(map.ImageMap);

                                    // One decoded format line per tile, filled with grid id, Y
                                    // page, X page, the image URL with a decoded character
                                    // replaced, and the encoded map.
                                    scriptBuilder.AppendFormat(StringDecoder.Decode("ᓤᒙᓦᒸᓋᓓᒗᓞᓙᓍᓊᓝᓎᒲᓖᓊᓐᓎᒪᓜᓢᓗᓌᒑᓤᒚᓦᒕᓤᒛᓦᒕᒐᓤᒜᓦᒐᒕᒐᓤᒝᓦᒐᒒᒤ"),
                                         map.GridId,
                                         currentYIndex,
                                         currentXIndex,
                                         map.ImageUrl.Replace(StringDecoder.Decode("ᒐ"), StringDecoder.Decode("ᓅᒐ")),
                                         imageMap);
                                }
                            }

                            // Zoomed axes get their snapshots back after each page, so every page
                            // starts from the same axis state.
                            ResetScrollBars();
                        }
                    }
                }
                finally
                {
                    xAxis.Axis.View.Position = xViewPosition;
                    yAxis.Axis.View.Position = yViewPosition;
                    GetChart().ChartPicture.isZoomRendering = false;
                }

                // Get area offset
                Point origin = GetTileOrigin();

                // A closing script line carries the pane prefix, the tile origin computed after
                // the views were restored, and the full pixel range of both axes.
                scriptBuilder.AppendFormat(
                    StringDecoder.Decode("ᓤᒙᓦᒗᓜᓌᓛᓘᓕᓕᒽᓘᒑᓤᒚᓦᒕᓤᒛᓦᒕᓤᒜᓦᒕᓤᒝᓦᒒᒤ"),
                    loopPanePrefix,
                    origin.X,
                    origin.Y,
                    xAxis.FullRangePixels,
                    yAxis.FullRangePixels);

                if (scriptBuilder.Length > 0)
                {
                    // With callbacks, the script goes to the chart's callback output under a
                    // decoded key. Otherwise it is placed in a literal script block inside the
                    // border panel.
                    if (_Engine.UseCallbacks())
                    {
                        _Engine.GetChart().AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), scriptBuilder.ToString());
                    }
                    else
                    {
                        borderPanel.Controls.Add(new LiteralControl(StringDecoder.Decode("ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᒧ") + scriptBuilder.ToString() + StringDecoder.Decode("ᒥᒘᓜᓌᓛᓒᓙᓝᒧ")));
                    }
                }
            }
            // Both primary handlers are disposed at the end of every call, whether or not any
            // pages were rendered.
            xAxis.Dispose();
            xAxis = null;
            yAxis.Dispose();
            yAxis = null;
        }

        /// <summary>
        /// Gets the brush color string.
        /// </summary>
        /// <param name="backColor">Background color.</param>
        /// <param name="defaultColor">Default color.</param>
        /// <returns>Color string.</returns>
        private string GetBrushColor(Color backColor, Color defaultColor)
        {
            // Color.Empty falls back to the default color. R, G and B are formatted by the decoded
            // pattern and lower-cased.
            if (backColor == Color.Empty)
            {
                backColor = defaultColor;
            }
            return String.Format(StringDecoder.Decode("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), backColor.R, backColor.G, backColor.B).ToLower();

        }

        /// <summary>
        /// Gets the points string for double value.
        /// </summary>
        /// <param name="value">Double value</param>
        /// <returns>Point value.</returns>
        private string GetPointsString(double value)
        {
            // NaN becomes a decoded literal. Other values use invariant culture, so 1.5 stays 1.5
            // even when the server culture uses a comma.
            if (Double.IsNaN(value))
            {
                return StringDecoder.Decode("ᒷᓞᓖᓋᓎᓛᒗᒷᓊᒷ");
            }
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the top left corner of current tile.
        /// </summary>
        internal Point GetTileOrigin()
        {
            AxisZoomState xAxis = GetAxisHandlerForSection(AxisSection.Horizontal);
            AxisZoomState yAxis = GetAxisHandlerForSection(AxisSection.Vertical);

            // Starts from the pixel start of the current view of each primary axis, with negative
            // values clamped to 0.
            Point retVal = new Point(xAxis.CurrentPositionPixel, yAxis.CurrentPositionPixel);
            if (retVal.X < 0)
            {
                retVal.X = 0;
            }
            if (retVal.Y < 0)
            {
                retVal.Y = 0;
            }

            if (xAxis.Axis.Reverse)
            {
                // A reversed X axis counts from the far end: FullRangePixels 1200, position 300
                // and view end 400 give 1200-300-400 = 500.
                retVal.X = xAxis.FullRangePixels - retVal.X - xAxis.ViewEndPixel;
            }
            if (yAxis.Axis.Reverse == false)
            {
                // The same mirror formula applies to Y when Y is not reversed, so the Y rule is
                // the opposite of the X rule.
                retVal.Y = yAxis.FullRangePixels - retVal.Y - yAxis.ViewEndPixel;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the full tile size.
        /// </summary>
        internal Rectangle GetTileSize()
        {
            AxisZoomState xAxis = GetAxisHandlerForSection(AxisSection.Horizontal);
            AxisZoomState yAxis = GetAxisHandlerForSection(AxisSection.Vertical);

            // The tile covers the full zoomed range of both primary axes, starting at 0,0.
            Rectangle paneRectangle = new Rectangle(0, 0, xAxis.FullRangePixels, yAxis.FullRangePixels);
            return paneRectangle;
        }

        /// <summary>
        /// Builds the client script definition of a cursor.
        /// </summary>
        internal string BuildCursorScript(Cursor cursor, bool isInverted)
        {
            // A cursor with neither input nor selection enabled yields a decoded null literal in
            // place of a definition.
            if (cursor.UserEnabled || cursor.UserSelection)
            {
                string scriptFormat = StringDecoder.Decode("ᓗᓎᓠᒉᒉᒭᓞᓗᓍᓊᓜᒪᓛᓎᓊᒬᓞᓛᓜᓘᓛᒑᒉᓤᒙᓦᒕᒉᓤᒚᓦᒕᒉᓤᒛᓦᒕᒉᒐᓤᒜᓦᒐᒕᒉᓤᒝᓦᒕᒉᓤᒞᓦᒕᒉᓤᒟᓦᒒ");
                // In format order: the inversion flag and UserEnabled as lowercase booleans, a
                // decoded constant, the line color defaulting to red, the line width, then
                // selection end and start through GetPointsString so NaN is handled.
                object[] scriptParameters = new object[]
				{
					isInverted.ToString().ToLower(),
					cursor.UserEnabled.ToString().ToLower(),
					StringDecoder.Decode("ᓝᓛᓞᓎ"),
					GetBrushColor(cursor.LineColor, Color.Red),
					cursor.LineWidth, 					
					GetPointsString(cursor.SelectionEnd),
					GetPointsString(cursor.SelectionStart)
				};
                return String.Format(scriptFormat, scriptParameters);
            }
            return StringDecoder.Decode("ᓗᓞᓕᓕ");
        }


        /// <summary>
        /// Builds the client script definition of both area cursors.
        /// </summary>
        internal string BuildCursorStyle()
        {
            if (_Area.CursorX.UserEnabled || _Area.CursorY.UserEnabled)
            {
                // The selection color comes from CursorX unless it is empty or X input is off;
                // then CursorY's color is used. GetBrushColor falls back to light gray.
                Color selBackColor = _Area.CursorX.SelectionColor;
                if (selBackColor == Color.Empty || _Area.CursorX.UserEnabled == false)
                {
                    selBackColor = _Area.CursorY.SelectionColor;
                }
                // With switched value axes, X is the non-inverted cursor and Y the inverted one;
                // otherwise Y is non-inverted and X inverted.
                if (_Area.SwitchValueAxes)
                {
                    return String.Format(StringDecoder.Decode("ᓗᓎᓠᒉᒉᒭᓞᓗᓍᓊᓜᒪᓛᓎᓊᒼᓎᓕᓎᓌᓝᒑᒉᒐᓤᒙᓦᒐᒕᒉᓤᒚᓦᒕᒉᓤᒛᓦᒒ"), GetBrushColor(selBackColor, Color.LightGray), BuildCursorScript(_Area.CursorX, false), BuildCursorScript(_Area.CursorY, true));
                }
                return String.Format(StringDecoder.Decode("ᓗᓎᓠᒉᒉᒭᓞᓗᓍᓊᓜᒪᓛᓎᓊᒼᓎᓕᓎᓌᓝᒑᒉᒐᓤᒙᓦᒐᒕᒉᓤᒚᓦᒕᒉᓤᒛᓦᒒ"), GetBrushColor(selBackColor, Color.LightGray), BuildCursorScript(_Area.CursorY, false), BuildCursorScript(_Area.CursorX, true));
            }
            // With no cursor input enabled, a decoded null literal is returned.
            return StringDecoder.Decode("ᓗᓞᓕᓕ");
        }

        /// <summary>
        /// Creates a tile panel with its client script.
        /// </summary>
        /// <param name="borderPanel">Panel to add the tile panel to.</param>
        internal Panel CreateTilePanel(Panel borderPanel, Rectangle bounds, Rectangle areaBounds, int xSections, int ySections, string id, ChartArea area, string parentPanelId, string alignedAreas, Point origin, Rectangle axisBounds, Rectangle tileBounds)
        {
            // Area bounds are relative to the panel
            areaBounds.X = areaBounds.X - bounds.X;
            // areaBounds becomes relative to the panel's top-left corner: with bounds at 50,20 and
            // areaBounds at 50,-580, the result is 0,-600.
            areaBounds.Y = areaBounds.Y - bounds.Y;

            // The panel has the size of bounds and is placed at the bounds location through
            // decoded style keys and values.
            Panel cursorPanel = new Panel();
            cursorPanel.Width = new Unit(bounds.Width);
            cursorPanel.Height = new Unit(bounds.Height);
            cursorPanel.Style[StringDecoder.Decode("ᓘᓟᓎᓛᓏᓕᓘᓠ")] = StringDecoder.Decode("ᓑᓒᓍᓍᓎᓗ");
            cursorPanel.Style[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗ")] = StringDecoder.Decode("ᓊᓋᓜᓘᓕᓞᓝᓎ");
            cursorPanel.Style[StringDecoder.Decode("ᓝᓘᓙ")] = bounds.Y.ToString() + StringDecoder.Decode("ᓙᓡ");
            cursorPanel.Style[StringDecoder.Decode("ᓕᓎᓏᓝ")] = bounds.X.ToString() + StringDecoder.Decode("ᓙᓡ");

            if (_Engine.UseCallbacks())
            {
                // The decoded attribute is set only in callback mode.
                cursorPanel.Attributes[StringDecoder.Decode("ᓜᓎᓝᓈᓙᓘᓜ")] = StringDecoder.Decode("ᓢᓎᓜ");
            }
		
            cursorPanel.ID = id;

            // The URL is the handler's script reference plus a decoded query filled with session
            // key, chart client id, area name, and the zoom and inner rectangles as strings.
            string imageUrl = String.Format(
                ChartHttpHandler.GetJavascriptReference() + StringDecoder.Decode("ᓣᓘᓘᓖᒦᓤᒙᓦᒏᓊᓖᓙᒤᓌᓕᓒᓍᒦᓤᒚᓦᒏᓊᓖᓙᒤᓊᒦᓤᒛᓦᒏᓊᓖᓙᒤᓛᓊᒦᓤᒜᓦᒏᓊᓖᓙᒤᓛᓒᒦᓤᒝᓦ"),
                _Engine.GetChart().SessionKey,
                GetChart().ClientID,
                area.Name,
                ChartRenderingHelper.RectangleFToString(ZoomPosition.ToRectangleF()),
                ChartRenderingHelper.RectangleFToString(ZoomInnerPosition.ToRectangleF()));
            string resourceUrl = ChartHttpHandler.GetResourceUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓎᓖᓙᓝᓢᒗᓐᓒᓏ"), GetChart());

            string rectangleFormat = StringDecoder.Decode("ᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒻᓎᓌᓝᒑᒉᓤᒙᓦᒕᓤᒚᓦᒕᓤᒛᓦᒕᓤᒜᓦᒒ");
            string nullValue = StringDecoder.Decode("ᓗᓞᓕᓕ");
            string quote = StringDecoder.Decode("ᒐ");

            // The order must match the placeholders of the decoded panel format. The id substring
            // assumes the id begins with the chart ClientID plus the decoded part, as
            // BuildClientId builds it; a shorter id makes Substring throw. FindAxisInSection must
            // find an axis in both directions.
            object[] scriptParameters = new object[]
            {
                cursorPanel.ID,
                imageUrl.Replace(quote, quote),
                GetChart().UniqueID,
                cursorPanel.ID.Substring(GetChart().ClientID.Length + StringDecoder.Decode("ᒪᓛᓎᓊ").Length),
                cursorPanel.ID,
                resourceUrl.Replace(quote, quote),
                String.Format(rectangleFormat, areaBounds.X, areaBounds.Y, areaBounds.Width, areaBounds.Height),
                ySections,
                xSections,
                FindAxisInSection(area, AxisSection.Horizontal).Reverse.ToString().ToLower(),
                FindAxisInSection(area, AxisSection.Vertical).Reverse.ToString().ToLower(),
                parentPanelId == String.Empty ? nullValue : quote + parentPanelId + quote,
                parentPanelId != String.Empty ? nullValue : BuildCursorStyle(),
                alignedAreas,
                String.Format(StringDecoder.Decode("ᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒹᓘᓒᓗᓝᒑᒉᓤᒙᓦᒕᓤᒚᓦᒒ"), origin.X, origin.Y),
                axisBounds != Rectangle.Empty ? String.Format(rectangleFormat, axisBounds.X, axisBounds.Y, axisBounds.Width, axisBounds.Height) : nullValue,
                tileBounds != Rectangle.Empty ? String.Format(rectangleFormat, tileBounds.X, tileBounds.Y, tileBounds.Width, tileBounds.Height) : nullValue,
                GetChart().ClientID,
                (!GetChart().Page.IsCallback).ToString().ToLower(),
                GetChart().IsDesignMode().ToString().ToLower(),
                GetChart().ChartScrollTimeout,
                area.AlignWithChartArea == StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ") ? StringDecoder.Decode("ᓖᓊᓜᓝᓎᓛ") : area.AlignOrientation.ToString().ToLower(),
                String.Format(StringDecoder.Decode("ᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒹᓘᓒᓗᓝᒑᓤᒙᓦᒕᓤᒚᓦᒒ"), GetAxisHandlerForSection(AxisSection.Horizontal).FullRangePixels, GetAxisHandlerForSection(AxisSection.Vertical).FullRangePixels)
            };
            // An empty parentPanelId puts the null literal in the parent slot and the cursor style
            // in the next one; a non-empty one quotes the parent and uses null for the cursor
            // style.
            string panelScript = String.Format(
                StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗᓤᒙᓦᒸᓋᓓᒉᒦᒉᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒬᓑᓊᓛᓝᒪᓛᓎᓊᒰᓛᓒᓍᒑᒐᓤᒚᓦᒐᒕᒐᓤᒛᓦᒐᒕᒐᓤᒜᓦᒐᒕᒐᓤᒝᓦᒐᒕᒐᓤᒞᓦᒐᒕᓤᒟᓦᒕᓤᒠᓦᒕᓤᒡᓦᒕᓤᒢᓦᒕᓤᒚᒙᓦᒕᓤᒚᒚᓦᒕᓤᒚᒛᓦᒕᒐᓤᒚᒜᓦᒐᒕᓤᒚᒝᓦᒕᓤᒚᒞᓦᒕᓤᒚᒟᓦᒕᒐᓤᒚᒠᓦᒐᒕᓤᒚᒡᓦᒕᓤᒚᒢᓦᒕᒉᓤᒛᒙᓦᒕᒉᒐᓤᒛᒚᓦᒐᒒᒤ"),
                scriptParameters);

            // Add it to the chart page
            borderPanel.Controls.Add(cursorPanel);

            // In callback mode the script is sent as callback output; otherwise it is a literal
            // script block inside the new panel.
            if (_Engine.UseCallbacks())
            {
                _Engine.GetChart().AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), panelScript);
            }
            else
            {
                cursorPanel.Controls.Add(new LiteralControl(StringDecoder.Decode("ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᒧ") + panelScript + StringDecoder.Decode("ᒥᒘᓜᓌᓛᓒᓙᓝᒧ")));
            }
            return cursorPanel;
        }

        /// <summary>
        /// Adds the tile panels of the chart area.
        /// </summary>
        /// <param name="borderPanel">Panel to use for border.</param>
        internal void AddTilePanels(Panel borderPanel)
        {
            // With both axes zoomed there is one plot panel, bounded by the visible inner plot and
            // holding the zoomed plot. Each visible axis also gets a panel that names the plot
            // panel as its parent.
            if (GetAxisHandlerForSection(AxisSection.Horizontal).IsZoomed && GetAxisHandlerForSection(AxisSection.Vertical).IsZoomed)
            {
                Rectangle tileSize = GetTileSize();

                // Plot area panel
                CreateTilePanel(borderPanel,
                    GetInnerPlotRectangle(),
                    GetPlotRectangle(),
                    GetXSections(),
                    GetYSections(),
                    GetClientIdForArea(GetArea()),
                    GetArea(),
                    String.Empty,
                    BuildAlignedAreaMaps(),
                    GetTileOrigin(),
                    Rectangle.Empty,
                    tileSize);

                // Axis panels
                foreach (Axis axis in GetArea().Axes)
                {
                    if (axis.Visible)
                    {
                        int axisXSection = GetXSections();
                        int axisYSection = GetYSections();

                        // Axis panels scroll only along their own direction: a top or bottom axis
                        // gets one Y section and a left or right axis one X section.
                        if (axis.AxisPosition == AxisPosition.Top || axis.AxisPosition == AxisPosition.Bottom)
                        {
                            axisYSection = 1;
                        }
                        if (axis.AxisPosition == AxisPosition.Left || axis.AxisPosition == AxisPosition.Right)
                        {
                            axisXSection = 1;
                        }

                        CreateTilePanel(borderPanel,
                            GetAxisBounds(axis),
                            GetAxisRectangle(axis),
                            axisXSection,
                            axisYSection,
                            BuildClientId(GetArea(), axis),
                            GetArea(),
                            GetClientIdForArea(GetArea()),
                            String.Empty,
                            GetTileOrigin(),
                            Rectangle.Empty,
                            tileSize);
                    }
                }
                return;
            }

            // With only X zoomed, the panel spans the area vertically but the inner plot
            // horizontally. axisArea is the inner plot relative to that panel, so its X is 0.
            if (GetAxisHandlerForSection(AxisSection.Horizontal).IsZoomed)
            {
                // Only horizontal axis is zoomed
                Rectangle panelBounds = Rectangle.Round(GetAreaPosition());
                Rectangle innerPlot = GetInnerPlotRectangle();
                panelBounds.X = innerPlot.X;
                panelBounds.Width = innerPlot.Width;
                Rectangle axisArea = innerPlot;
                axisArea.X = axisArea.X - panelBounds.X;
                axisArea.Y = axisArea.Y - panelBounds.Y;
                CreateTilePanel(borderPanel,
                    panelBounds,
                    GetPlotRectangle(),
                    GetXSections(),
                    GetYSections(),
                    GetClientIdForArea(GetArea()),
                    GetArea(),
                    String.Empty,
                    BuildAlignedAreaMaps(),
                    GetTileOrigin(),
                    axisArea,
                    GetTileSize());
                return;
            }

            // With only Y zoomed, the same is done with the directions swapped, so axisArea's Y is
            // 0.
            if (GetAxisHandlerForSection(AxisSection.Vertical).IsZoomed)
            {
                // Only vertical axis is zoomed
                Rectangle panelBounds = Rectangle.Round(GetAreaPosition());
                Rectangle innerPlot = GetInnerPlotRectangle();
                panelBounds.Y = innerPlot.Y;
                panelBounds.Height = innerPlot.Height;
                Rectangle axisArea = innerPlot;
                axisArea.X = axisArea.X - panelBounds.X;
                axisArea.Y = axisArea.Y - panelBounds.Y;
                CreateTilePanel(borderPanel,
                    panelBounds,
                    GetPlotRectangle(),
                    GetXSections(),
                    GetYSections(),
                    GetClientIdForArea(GetArea()),
                    GetArea(),
                    String.Empty,
                    BuildAlignedAreaMaps(),
                    GetTileOrigin(),
                    axisArea,
                    GetTileSize());
                return;
            }

            // With no axis zoomed, a plot panel is created only when either primary axis has an
            // interactive cursor; otherwise no panel is added.
            if (GetAxisHandlerForSection(AxisSection.Horizontal).IsCursorInteractive || GetAxisHandlerForSection(AxisSection.Vertical).IsCursorInteractive)
            {
                // Regular plot area
                CreateTilePanel(borderPanel,
                    GetInnerPlotRectangle(),
                    GetPlotRectangle(),
                    GetXSections(),
                    GetYSections(),
                    GetClientIdForArea(GetArea()),
                    GetArea(),
                    String.Empty,
                    BuildAlignedAreaMaps(),
                    GetTileOrigin(),
                    Rectangle.Empty,
                    GetTileSize());
            }
        }


        /// <summary>
        /// Adds the scroll bars of the zoomed axes.
        /// </summary>
        /// <param name="borderPanel">Panel to use for border.</param>
        internal void AddScrollBarControls(Panel borderPanel)
        {
            // Add Horizontal Scroll Bars
            if (GetAxisHandlerForSection(AxisSection.Horizontal).IsZoomed)
            {
                AxisZoomState hAxisState = GetAxisHandlerForSection(AxisSection.Horizontal);
                if (hAxisState.Axis.ScrollBar.Enabled)
                {
                    // The length comes from the handler's scroll bar rectangle and the thickness
                    // from the axis scroll bar Size.
                    Rectangle rectToUse = hAxisState.ScrollBarPosition;

                    ScrollBarControl horizontalScrollBar = new ScrollBarControl(
                        GetChart(),
                        GetChart().GetUniqueAreaName(GetArea()) + StringDecoder.Decode("ᓧᓧ") + hAxisState.Axis.Type.ToString(),
                        hAxisState.Axis.ScrollBar);
                    // The id is the area's client id plus a decoded part and the axis name, one
                    // per direction.
                    horizontalScrollBar.ID = GetClientIdForArea(GetArea()) + StringDecoder.Decode("ᓈᒼᓌᓛᓘᓕᓕᓎᓛ") + AxisName.X.ToString();
                    horizontalScrollBar.ScrollState = GetClientIdForArea(GetArea());

                    horizontalScrollBar.Width = new Unit(rectToUse.Width);
                    horizontalScrollBar.Height = new Unit((int)hAxisState.Axis.ScrollBar.Size);
                    // An unset scroll bar back color falls back to GhostWhite.
                    horizontalScrollBar.BackColor = ChartRenderingHelper.ColorOrDefault(hAxisState.Axis.ScrollBar.BackColor, Color.GhostWhite);
                    horizontalScrollBar.BorderColor = hAxisState.Axis.ScrollBar.LineColor;
                    // These are scroll bar styles - Always same for all axis.
                    horizontalScrollBar.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    horizontalScrollBar.BorderWidth = new Unit(1);

                    // The chart height grows by the bar height before the check below, so it grows
                    // even when the bar is not added.
                    _Engine.GetChart().ExtendHeight(horizontalScrollBar.Height);
                    horizontalScrollBar.Style[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗ")] = StringDecoder.Decode("ᓊᓋᓜᓘᓕᓞᓝᓎ");
                    horizontalScrollBar.Style[StringDecoder.Decode("ᓕᓎᓏᓝ")] = rectToUse.X.ToString() + StringDecoder.Decode("ᓙᓡ");
                    horizontalScrollBar.Style[StringDecoder.Decode("ᓝᓘᓙ")] = rectToUse.Y.ToString() + StringDecoder.Decode("ᓙᓡ");

                    // The scroll range is the full zoomed range in pixels.
                    horizontalScrollBar.Maximum = hAxisState.FullRangePixels;

                    // Position depends on reverse or not
                    if (hAxisState.Axis.Reverse)
                    {
                        // Reversed X measures from the far end, with the same formula as
                        // GetTileOrigin; a negative result is clamped to 0 below.
                        horizontalScrollBar.CurrentValue = horizontalScrollBar.Maximum - hAxisState.CurrentPositionPixel - hAxisState.ViewEndPixel;
                    }
                    else
                    {
                        horizontalScrollBar.CurrentValue = hAxisState.CurrentPositionPixel;
                    }
                    if (horizontalScrollBar.CurrentValue < 0)
                    {
                        horizontalScrollBar.CurrentValue = 0;
                    }

                    // Add the scroll bar only if there is something to scroll
                    if (horizontalScrollBar.Maximum > horizontalScrollBar.Width.Value)
                    {
                        // The bar is added only when the full range exceeds its length, for
                        // example 1200 against 400; equal sizes add no bar.
                        borderPanel.Controls.Add(horizontalScrollBar);
                    }
                }
            }

            // Add Vertical Scroll Bars
            if (GetAxisHandlerForSection(AxisSection.Vertical).IsZoomed)
            {
                AxisZoomState vAxisState = GetAxisHandlerForSection(AxisSection.Vertical);
                if (vAxisState.Axis.ScrollBar.Enabled)
                {
                    ScrollBarControl verticalScrollBar = new ScrollBarControl(
                        GetChart(),
                        GetChart().GetUniqueAreaName(GetArea()) + StringDecoder.Decode("ᓧᓧ") + vAxisState.Axis.Type.ToString(),
                        vAxisState.Axis.ScrollBar);

                    // The vertical bar gets its length from the rectangle's height and its
                    // thickness from Size.
                    Rectangle rectToUse = vAxisState.ScrollBarPosition;
                    verticalScrollBar.ID = GetClientIdForArea(GetArea()) + StringDecoder.Decode("ᓈᒼᓌᓛᓘᓕᓕᓎᓛ") + AxisName.Y.ToString();
                    verticalScrollBar.ScrollState = GetClientIdForArea(GetArea());

                    verticalScrollBar.Height = new Unit(rectToUse.Height);
                    verticalScrollBar.Width = new Unit((int)vAxisState.Axis.ScrollBar.Size);
                    verticalScrollBar.BackColor = ChartRenderingHelper.ColorOrDefault(vAxisState.Axis.ScrollBar.BackColor, Color.GhostWhite);
                    verticalScrollBar.BorderColor = vAxisState.Axis.ScrollBar.LineColor;
                    // These are scroll bar styles - Always same for all axis.
                    verticalScrollBar.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    verticalScrollBar.BorderWidth = new Unit(1);

                    // The chart width grows by the bar thickness before the check below, so it
                    // grows even when the bar is not added.
                    _Engine.GetChart().ExtendWidth(verticalScrollBar.Width);
                    verticalScrollBar.Style[StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗ")] = StringDecoder.Decode("ᓊᓋᓜᓘᓕᓞᓝᓎ");
                    verticalScrollBar.Style[StringDecoder.Decode("ᓕᓎᓏᓝ")] = rectToUse.Left.ToString() + StringDecoder.Decode("ᓙᓡ");
                    verticalScrollBar.Style[StringDecoder.Decode("ᓝᓘᓙ")] = rectToUse.Y.ToString() + StringDecoder.Decode("ᓙᓡ");

                    verticalScrollBar.Maximum = vAxisState.FullRangePixels;

                    // Position depends on reverse or not
                    if (vAxisState.Axis.Reverse == false)
                    {
                        // The vertical value is mirrored when Y is not reversed, matching
                        // GetTileOrigin's Y rule.
                        verticalScrollBar.CurrentValue = verticalScrollBar.Maximum - vAxisState.CurrentPositionPixel - vAxisState.ViewEndPixel;
                    }
                    else
                    {
                        verticalScrollBar.CurrentValue = vAxisState.CurrentPositionPixel;
                    }
                    if (verticalScrollBar.CurrentValue < 0)
                    {
                        verticalScrollBar.CurrentValue = 0;
                    }

                    // Add the scroll bar only if there is something to scroll
                    if (verticalScrollBar.Maximum > verticalScrollBar.Height.Value)
                    {
                        // The bar is added only when the full range exceeds its height.
                        borderPanel.Controls.Add(verticalScrollBar);
                    }
                }
            }

        }

        /// <summary>
        /// Frees any unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Each handler is disposed and its slot cleared, then the array is dropped. A second
            // call skips the loop because AxisHandlers is null.
            if (AxisHandlers != null)
            {
                // Make sure that all other objects are disposed here as well.
                for (int i = 0; i < AxisHandlers.Length; i++)
                {
                    AxisZoomState axisState = AxisHandlers[i];
                    // Disposes the handler before its slot is cleared.
                    axisState.Dispose();
                    axisState = null;

                    AxisHandlers[i] = null;
                }
                AxisHandlers = null;
            }

            // Remove area reference
            _Area._ZoomingEngineReference = null;
        }
    }
    #endregion
}
