/*
 * Turns a series of raw high/low points into a range-column chart made of fixed-size boxes, and
 * can also undo the change. CreateShadowSeries moves the raw points into a hidden series whose
 * name carries a fixed prefix. It then has FillPointData rebuild the visible series as one range
 * point per column, sized by a box size and a reversal amount read from series attributes.
 * RemoveShadowSeries copies the raw points back and restores the saved settings. OnChartCustomize
 * runs on the chart's Customize event and pads the visible series with empty points so boxes keep
 * their proportions. DrawColumn2D paints each column as a stack of crosses or circles, and it and
 * OnChartCustomize depend on the box size that GetBoxSize stores as an attribute.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using WC = Dundas.Charting.WebControl;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.ChartTypes;

namespace ChartCommands
{
    /// <summary>
    /// Each output point holds a column's bottom in Y value 0 and its top in Y value 1;
    /// FillPointData writes them in that layout.
    /// </summary>
    internal class ShadowColumnChartType : RangeColumnChart
    {
        internal static void CreateShadowSeries(Dundas.Charting.WebControl.Series series, System.ComponentModel.Design.IServiceContainer serviceContainer)
        {
            // Series of any other chart type, and hidden series, are left alone, so a caller can
            // pass every series through here.
            if (series.ChartType.ToUpper() != StringDecoder.Decode("ᒹᒸᒲᒷᒽᒪᒷᒭᒯᒲᒰᒾᒻᒮ") || !series.IsVisible()) { return; }
            // Nothing can be rebuilt without the chart, so a missing service raises
            // InvalidOperationException instead of being skipped.
            Chart chart = (Chart)serviceContainer.GetService(typeof( Chart));
            if (chart == null)
            {
                throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒬᓊᓗᒐᓝᒉᓐᓎᓝᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓝᓘᒉᓝᓑᓎᒉᓌᓑᓊᓛᓝᒉᓘᓋᓓᓎᓌᓝᒗ")));
            }
            ChartArea area = chart.ChartAreas[series.ChartArea];
            // The chart area must belong to this series alone. Any other visible series in the
            // same area raises an exception, and the reference comparisons keep the series from
            // matching itself.
            foreach (Series otherSeries in chart.Series)
            {
                if (otherSeries.IsVisible() && (object)otherSeries != (object)series && (object)area == (object)chart.ChartAreas[otherSeries.ChartArea])
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒬᓊᓗᒉᓗᓘᓝᒉᓌᓘᓖᓋᓒᓗᓎᒉᓝᓑᓒᓜᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᓠᓒᓝᓑᒉᓊᓗᓢᒉᓘᓝᓑᓎᓛᒉᓌᓑᓊᓛᓝᓜᒗ")));
                }
            }
            // Detaching first keeps the Customize handler from being attached more than once per
            // chart, no matter how many series are converted.
            chart.Customize -= new WC.CustomizeEventHandler(OnChartCustomize);
            chart.Customize += new WC.CustomizeEventHandler(OnChartCustomize);

            string on;
            // The hidden name is a decoded prefix followed by the visible name. RemoveShadowSeries
            // and OnChartCustomize get the visible name back by dropping the first 29 characters,
            // so the prefix length and that constant must agree.
            on = StringDecoder.Decode("ᒹᒸᒲᒷᒽᒪᒷᒭᒯᒲᒰᒾᒻᒮᓈᒸᒻᒲᒰᒲᒷᒪᒵᓈᒭᒪᒽᒪᓈ") + series.Name;
            // An existing hidden series means the conversion already happened, so a repeated call
            // stops here before moving any points. The Customize handler has still been
            // re-attached above.
            if (chart.Series.GetIndex(on) != -1)
            {
                return;
            }
            // The hidden series is disabled and left out of the legend, so it is never drawn but
            // still holds the raw data for FillPointData. Its points are moved across, and the
            // visible series is emptied to receive the computed columns.
            Series originalData = new Series(on, series.YValuesPerPoint);
            originalData.Enabled = false;
            originalData.ShowInLegend = false;
            originalData.YValuesPerPoint = series.YValuesPerPoint;
            chart.Series.Add(originalData);
            foreach (DataPoint point in series.Points)
            {
                originalData.Points.Add(point);
            }
            series.Points.Clear();
            // The hidden series gets this attribute, with a decoded value, whenever the visible
            // series has it set. When RemoveShadowSeries finds it on the hidden series, it does
            // not copy the raw points back.
            if (series.IsAttributeSet(StringDecoder.Decode("ᒽᓎᓖᓙᒭᓎᓜᓒᓐᓗᒭᓊᓝᓊ")))
            {
                originalData[StringDecoder.Decode("ᒽᓎᓖᓙᒭᓎᓜᓒᓐᓗᒭᓊᓝᓊ")] = StringDecoder.Decode("ᓝᓛᓞᓎ");
            }
            // XValueIndexed and YValuesPerPoint are saved as strings for RemoveShadowSeries to
            // parse back. Forcing XValueIndexed on places the output columns one X unit apart.
            series[StringDecoder.Decode("ᒸᓕᓍᓁᒿᓊᓕᓞᓎᒲᓗᓍᓎᓡᓎᓍ")] = series.XValueIndexed.ToString();
            series[StringDecoder.Decode("ᒸᓕᓍᓂᒿᓊᓕᓞᓎᓜᒹᓎᓛᒹᓘᓒᓗᓝ")] = series.YValuesPerPoint.ToString();
            series.XValueIndexed = true;
            // For date-time X values on an automatic interval, the axis interval is worked out
            // from the raw points' X range, because the indexed columns no longer carry those
            // dates.
            if (series.ChartArea.Length > 0 && series.IsXValueDateTime())
            {
                Axis xAxis = area.GetAxis(AxisName.X, series.XAxisType, series.XSubAxisName);
                if (xAxis.Interval == 0 && xAxis.IntervalType == DateTimeIntervalType.Auto)
                {
                    // Empty points are skipped. If every non-empty X is zero, hasValues stays
                    // false and the axis is left untouched. With X values 40000 and 40030, min
                    // 40000 and max 40030 go to CalcInterval.
                    bool hasValues = false;
                    double minX = double.MaxValue;
                    double maxX = double.MinValue;
                    foreach (DataPoint point in originalData.Points)
                    {
                        if (! point.Empty)
                        {
                            if (point.XValue != 0)
                            {
                                hasValues = true;
                            }
                            if (point.XValue > maxX)
                            {
                                maxX = point.XValue;
                            }
                            if (point.XValue < minX)
                            {
                                minX = point.XValue;
                            }
                        }
                    }
                    if (hasValues)
                    {
                        // This attribute marks the axis interval as overridden. RemoveShadowSeries
                        // looks for it on the same series to put internalInterval back to 0 and
                        // the interval type back to Auto.
                        series[StringDecoder.Decode("ᒸᓕᓍᒪᓞᓝᓘᓖᓊᓝᓒᓌᓁᒪᓡᓒᓜᒲᓗᓝᓎᓛᓟᓊᓕ")] = StringDecoder.Decode("ᓝᓛᓞᓎ");
                        DateTimeIntervalType interval;
                        xAxis.internalInterval = xAxis.CalcInterval(minX, maxX, true, out interval, series.XValueType);
                        xAxis.internalIntervalType = interval;
                    }
                }
            }
            // This call must come last. FillPointData reads the hidden series and appends to the
            // visible one, so both must already be in place.
            FillPointData(series, originalData);
        }

        /// <summary>
        /// Only a series whose name starts with the hidden prefix is handled. The return value is
        /// true when that hidden series was removed from the chart and false for any other series.
        /// </summary>
        internal static bool RemoveShadowSeries(Dundas.Charting.WebControl.Series series, System.ComponentModel.Design.IServiceContainer serviceContainer)
        {
            if (series.Name.StartsWith(StringDecoder.Decode("ᒹᒸᒲᒷᒽᒪᒷᒭᒯᒲᒰᒾᒻᒮᓈᒸᒻᒲᒰᒲᒷᒪᒵᓈᒭᒪᒽᒪᓈ")))
            {
                Chart chart = (Chart)serviceContainer.GetService(typeof( Chart));
                if (chart == null)
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒬᓊᓗᒐᓝᒉᓐᓎᓝᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓝᓘᒉᓝᓑᓎᒉᓌᓑᓊᓛᓝᒉᓘᓋᓓᓎᓌᓝᒗ")));
                }
                // The chart holds one subscription to the handler, so detaching it here stops
                // padding for every converted series on this chart.
                chart.Customize -= new WC.CustomizeEventHandler(OnChartCustomize);
                // The prefix is stripped to find the visible series, whose computed columns are
                // discarded.
                Series originalSeries = chart.Series[series.Name.Substring(29)];
                originalSeries.Points.Clear();
                if (!series.IsAttributeSet(StringDecoder.Decode("ᒽᓎᓖᓙᒭᓎᓜᓒᓐᓗᒭᓊᓝᓊ")))
                {
                    foreach (DataPoint point in series.Points)
                    {
                        originalSeries.Points.Add(point);
                    }
                }
                // A parse failure is swallowed, and the settings from the failed parse onward keep
                // their current values. The saved attributes, and the attribute OnChartCustomize
                // writes when padding, are deleted in every case.
                try
                {
                    originalSeries.XValueIndexed = bool.Parse(originalSeries[StringDecoder.Decode("ᒸᓕᓍᓁᒿᓊᓕᓞᓎᒲᓗᓍᓎᓡᓎᓍ")]);
                    originalSeries.YValuesPerPoint = int.Parse(originalSeries[StringDecoder.Decode("ᒸᓕᓍᓂᒿᓊᓕᓞᓎᓜᒹᓎᓛᒹᓘᓒᓗᓝ")]);
                }
                catch
                {
                }
                originalSeries.DeleteAttribute(StringDecoder.Decode("ᒸᓕᓍᓁᒿᓊᓕᓞᓎᒲᓗᓍᓎᓡᓎᓍ"));
                originalSeries.DeleteAttribute(StringDecoder.Decode("ᒸᓕᓍᓂᒿᓊᓕᓞᓎᓜᒹᓎᓛᒹᓘᓒᓗᓝ"));
                originalSeries.DeleteAttribute(StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ"));
                series[StringDecoder.Decode("ᒸᓕᓍᒪᓞᓝᓘᓖᓊᓝᓒᓌᓁᒪᓡᓒᓜᒲᓗᓝᓎᓛᓟᓊᓕ")] = StringDecoder.Decode("ᓝᓛᓞᓎ");
                // If the visible series carries the override marker from CreateShadowSeries, the
                // marker is removed and its X axis returns to an interval of 0 with type Auto.
                if (originalSeries.IsAttributeSet(StringDecoder.Decode("ᒸᓕᓍᒪᓞᓝᓘᓖᓊᓝᓒᓌᓁᒪᓡᓒᓜᒲᓗᓝᓎᓛᓟᓊᓕ")))
                {
                    originalSeries.DeleteAttribute(StringDecoder.Decode("ᒸᓕᓍᒪᓞᓝᓘᓖᓊᓝᓒᓌᓁᒪᓡᓒᓜᒲᓗᓝᓎᓛᓟᓊᓕ"));
                    if (originalSeries.ChartArea.Length > 0)
                    {
                        ChartArea area = chart.ChartAreas[originalSeries.ChartArea];
                        Axis xAxis = area.GetAxis(AxisName.X, originalSeries.XAxisType, originalSeries.XSubAxisName);
                        xAxis.internalInterval = 0d;
                        xAxis.internalIntervalType = DateTimeIntervalType.Auto;
                    }
                }
                // The hidden series leaves the chart only after its points have gone back to the
                // visible series.
                chart.Series.Remove(series);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts from the opposite extremes, so without a non-empty point minValue stays
        /// double.MaxValue and maxValue stays double.MinValue. The low value is checked only when
        /// the high value did not already move the bound. Example: (high 10, low 8) then (high 12,
        /// low 7). The first point sets max 10 and min 10, and its low is not looked at. The second
        /// point gives max 12 and, through its low, min 7.
        /// </summary>
        static void GetValueRange(Dundas.Charting.WebControl.Series series, int highIndex, int lowIndex, out double minValue, out double maxValue)
        {
            maxValue = double.MinValue;
            minValue = double.MaxValue;
            foreach (DataPoint point in series.Points)
            {
                if (! point.Empty)
                {
                    // Every non-empty point needs at least two Y values. FillPointData also checks
                    // the chosen indices against YValuesPerPoint.
                    if (point.YValues.Length < 2)
                    {
                        throw (new System.InvalidOperationException(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓛᓎᓚᓞᓒᓛᓎᓜᒉᒛᒉᓂᒉᓟᓊᓕᓞᓎᓜᒉᓒᓗᒉᓎᓊᓌᓑᒉᓍᓊᓝᓊᒉᓙᓘᓒᓗᓝᒗ")));
                    }
                    if (point.YValues[highIndex] > maxValue)
                    {
                        maxValue = point.YValues[highIndex];
                    }
                    else if (point.YValues[lowIndex] > maxValue)
                    {
                        maxValue = point.YValues[lowIndex];
                    }
                    if (point.YValues[highIndex] < minValue)
                    {
                        minValue = point.YValues[highIndex];
                    }
                    else if (point.YValues[lowIndex] < minValue)
                    {
                        minValue = point.YValues[lowIndex];
                    }
                }
            }
        }

        /// <summary>
        /// With no attribute, a box is 4 percent of the value range, rounded up through the table.
        /// A plain number is used exactly, because setting percent to 0 skips scaling. A percentage
        /// is scaled but not rounded. The result is stored as an invariant-culture string, which
        /// OnChartCustomize and DrawColumn2D parse back.
        /// </summary>
        static double GetBoxSize(Dundas.Charting.WebControl.Series series, Dundas.Charting.WebControl.Series originalData, int highIndex, int lowIndex, double minValue, double maxValue)
        {
            double boxSize = 1d;
            double percent = 4.0;
            bool roundBoxSize = true;
            if (series.IsAttributeSet(StringDecoder.Decode("ᒫᓘᓡᒼᓒᓣᓎ")))
            {
                string s = series[StringDecoder.Decode("ᒫᓘᓡᒼᓒᓣᓎ")].Trim();
                // A value ending in the decoded one-character suffix is a percentage. The suffix
                // is cut off before parsing, and any parse failure becomes
                // InvalidOperationException.
                bool isPercent = s.EndsWith(StringDecoder.Decode("ᒎ"));
                if (isPercent)
                {
                    s = s.Substring(0, s.Length - 1);
                }
                try
                {
                    if (isPercent)
                    {
                        percent = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                        roundBoxSize = false;
                    }
                    else
                    {
                        boxSize = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                        percent = 0.0;
                    }
                }
                catch
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒻᓎᓗᓔᓘᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᒫᓘᓡᒼᓒᓣᓎᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ")));
                }
            }
            if (percent > 0.0)
            {
                boxSize = 1.0;
                // A flat range gives a box of 1, and a range under 0.000001 gives 0.000001, so a
                // tiny range never produces a zero box. Example: range 50 at 4 percent gives 2.0.
                if (maxValue == minValue)
                {
                    boxSize = 1.0;
                }
                else if (maxValue - minValue < 0.000001)
                {
                    boxSize = 1E-06;
                }
                else
                {
                    boxSize = (maxValue - minValue) * (percent / 100.0);
                }
                if (roundBoxSize)
                {
                    double[] array = new double[]
					{
						1E-06,
						1E-05,
						0.0001,
						0.001,
						0.01,
						0.1,
						0.25,
						0.5,
						1.0,
						2.0,
						2.5,
						3.0,
						4.0,
						5.0,
						7.5,
						10.0,
						15.0,
						20.0,
						25.0,
						50.0,
						100.0,
						200.0,
						500.0,
						1000.0,
						5000.0,
						10000.0,
						50000.0,
						100000.0,
						1000000.0,
						1E+06
					};
                    // A size strictly between two neighbouring entries is raised to the larger
                    // one. Once raised it equals an entry, so no later pair can move it again.
                    // Sizes equal to an entry, below the first or above the last stay as they are.
                    // Example: range 130 at 4 percent is 5.2, which lies between 5.0 and 7.5 and
                    // becomes 7.5.
                    for (int i = 1; i < array.Length; i++)
                    {
                        if (boxSize > array[i - 1] && boxSize < array[i])
                        {
                            boxSize = array[i];
                        }
                    }
                }
            }
            series[StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝᒫᓘᓡᒼᓒᓣᓎ")] = boxSize.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return boxSize;
        }

        /// <summary>
        /// This is the number of boxes price must move against the current column before a new
        /// column starts. It defaults to 3, and an unparsable attribute raises
        /// InvalidOperationException.
        /// </summary>
        static double GetReversalAmount(Dundas.Charting.WebControl.Series series, Dundas.Charting.WebControl.Series originalData, int highIndex, int lowIndex, double minValue, double maxValue)
        {
            double reversalAmount = 3.0;
            if (series.IsAttributeSet(StringDecoder.Decode("ᒻᓎᓟᓎᓛᓜᓊᓕᒪᓖᓘᓞᓗᓝ")))
            {
                string s = series[StringDecoder.Decode("ᒻᓎᓟᓎᓛᓜᓊᓕᒪᓖᓘᓞᓗᓝ")].Trim();
                try
                {
                    reversalAmount = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᒻᓎᓟᓎᓛᓜᓊᓕᒪᓖᓘᓞᓗᓝᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ")));
                }
            }
            return reversalAmount;
        }

        /// <summary>
        /// Takes the Y positions of high and low (0 and 1 by default) from attributes and checks
        /// them. It then walks the raw points in order, turning each move into a new column, a
        /// longer last column, or no change.
        /// </summary>
        static void FillPointData(Dundas.Charting.WebControl.Series series, Dundas.Charting.WebControl.Series originalData)
        {
            int highIndex = 0;
            if (series.IsAttributeSet(StringDecoder.Decode("ᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒱᓒᓐᓑ")))
            {
                try
                {
                    highIndex = int.Parse(series[StringDecoder.Decode("ᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒱᓒᓐᓑ")], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᒐᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒱᓒᓐᓑᒐᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ")));
                }
                // An index at or past YValuesPerPoint raises InvalidOperationException before any
                // point is read.
                if (highIndex >= series.YValuesPerPoint)
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓍᓎᓡᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓋᓢᒉᒐᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒱᓒᓐᓑᒐᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓘᓞᓝᒉᓘᓏᒉᓛᓊᓗᓐᓎᒗ")));
                }
            }
            int lowIndex = 1;
            if (series.IsAttributeSet(StringDecoder.Decode("ᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒵᓘᓠ")))
            {
                try
                {
                    lowIndex = int.Parse(series[StringDecoder.Decode("ᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒵᓘᓠ")], System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᒐᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒵᓘᓠᒐᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ")));
                }
                if (lowIndex >= series.YValuesPerPoint)
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓍᓎᓡᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓋᓢᒉᒐᒾᓜᓎᓍᓂᒿᓊᓕᓞᓎᒵᓘᓠᒐᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓘᓞᓝᒉᓘᓏᒉᓛᓊᓗᓐᓎᒗ")));
                }
            }
            // Up columns default to the series colour blended halfway to black. An attribute can
            // replace it with any string ColorConverter accepts under the invariant culture, and a
            // bad string raises InvalidOperationException.
            Color upColor = ChartGraphics.GetGradientColor(series.Color, Color.Black, 0.5);
            string attribute;
            if ((attribute = series[StringDecoder.Decode("ᒹᓛᓒᓌᓎᒾᓙᒬᓘᓕᓘᓛ")]) != null)
            {
                try
                {
                    ColorConverter converter = new ColorConverter();
                    upColor = (Color)converter.ConvertFromString(null, CultureInfo.InvariantCulture, attribute);
                }
                catch
                {
                    throw (new System.InvalidOperationException(StringDecoder.Decode("ᒹᓘᓒᓗᓝᒉᓊᓗᓍᒉᒯᓒᓐᓞᓛᓎᒉᓌᓑᓊᓛᓝᒉᓝᓢᓙᓎᒉᒖᒉᒲᓗᓟᓊᓕᓒᓍᒉᓏᓘᓛᓖᓊᓝᒉᓘᓏᒉᓝᓑᓎᒉᒾᓙᒉᒫᓛᓒᓌᓔᒉᓌᓘᓕᓘᓛᒉᓌᓞᓜᓝᓘᓖᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ")));
                }
            }
            double minValue, maxValue;
            GetValueRange(originalData, highIndex, lowIndex, out minValue, out maxValue);
            double boxSize = GetBoxSize(series, originalData, highIndex, lowIndex, minValue, maxValue);
            double reversalAmount = GetReversalAmount(series, originalData, highIndex, lowIndex, minValue, maxValue);
            // columnTop and columnBottom are the current column's edges, NaN until the first
            // non-empty point seeds them. direction is 1 while rising, -1 while falling and 0
            // before the first move. pointIndex counts every raw point, empty ones included, so it
            // matches the position in the hidden series.
            double columnTop = double.NaN;
            double columnBottom = double.NaN;
            int direction = 0;
            int pointIndex = 0;
            foreach (DataPoint point in originalData.Points)
            {
                if (! point.Empty)
                {
                    bool columnExtended = false;
                    int boxCount = 0;
                    // The first non-empty point only seeds the edges and emits nothing. It
                    // increments pointIndex here because continue skips the increment at the
                    // loop's end.
                    if (double.IsNaN(columnTop))
                    {
                        columnTop = point.YValues[highIndex];
                        columnBottom = point.YValues[lowIndex];
                        pointIndex++;
                        continue;
                    }
                    else
                    {
                        int newDirection = 0;
                        // Rising or undecided, tested in order. A high at least one box above the
                        // top continues up. Otherwise a low reversalAmount boxes under the top
                        // starts a fall. Otherwise a high a box below the bottom stretches the
                        // last column's Y value 0. Counts are floored. Example, box 1, reversal 3,
                        // top 11: high 12.5 gives 1 box up, and low 7 gives 4 boxes down.
                        if (direction == 1 || direction == 0)
                        {
                            if (point.YValues[highIndex] >= columnTop + boxSize)
                            {
                                newDirection = 1;
                                boxCount = (int)System.Math.Floor((point.YValues[highIndex] - columnTop) / boxSize);
                            }
                            else if (point.YValues[lowIndex] <= columnTop - boxSize * reversalAmount)
                            {
                                newDirection = -1;
                                boxCount = (int)System.Math.Floor((columnTop - point.YValues[lowIndex]) / boxSize);
                            }
                            else if (point.YValues[highIndex] <= columnBottom - boxSize)
                            {
                                columnExtended = true;
                                boxCount = (int)System.Math.Floor((columnBottom - point.YValues[highIndex]) / boxSize);
                                // The last column is changed only if one exists. Before the first
                                // column only columnBottom moves.
                                if (series.Points.Count > 0)
                                {
                                    DataPoint lastPoint = series.Points[series.Points.Count - 1];
                                    lastPoint.YValues[0] -= (double)boxCount * boxSize;
                                }
                                columnBottom -= (double)boxCount * boxSize;
                            }
                        }
                        // This is the mirror set of tests, run only when none above chose a
                        // direction. A low a box under the bottom continues down. A high
                        // reversalAmount boxes above the bottom starts a rise. A low a box above
                        // the top stretches Y value 1. While undecided both sets run, so the first
                        // large move either way starts the first column.
                        if (newDirection == 0)
                        {
                            if (direction == -1 || direction == 0)
                            {
                                if (point.YValues[lowIndex] <= columnBottom - boxSize)
                                {
                                    newDirection = -1;
                                    boxCount = (int)System.Math.Floor((columnBottom - point.YValues[lowIndex]) / boxSize);
                                }
                                else if (point.YValues[highIndex] >= columnBottom + boxSize * reversalAmount)
                                {
                                    newDirection = 1;
                                    boxCount = (int)System.Math.Floor((point.YValues[highIndex] - columnBottom) / boxSize);
                                }
                                else if (point.YValues[lowIndex] >= columnTop + boxSize)
                                {
                                    columnExtended = true;
                                    boxCount = (int)System.Math.Floor((point.YValues[lowIndex] - columnTop) / boxSize);
                                    if (series.Points.Count > 0)
                                    {
                                        DataPoint lastPoint2 = series.Points[series.Points.Count - 1];
                                        lastPoint2.YValues[1] += (double)boxCount * boxSize;
                                    }
                                    columnTop += (double)boxCount * boxSize;
                                }
                            }
                        }
                        // Stretches have already changed the column, so they skip this block and
                        // leave direction as it was.
                        if (newDirection != 0 && !columnExtended)
                        {
                            // Same direction means at least one column exists, because direction
                            // is non-zero. The last column grows by boxCount boxes, and its source
                            // index moves to the current raw point.
                            if (newDirection == direction)
                            {
                                if (newDirection == 1)
                                {
                                    DataPoint lastPoint3 = series.Points[series.Points.Count - 1];
                                    lastPoint3.YValues[1] += (double)boxCount * boxSize;
                                    columnTop += (double)boxCount * boxSize;
                                    series.Points[series.Points.Count - 1][StringDecoder.Decode("ᒸᓛᓒᓐᓒᓗᓊᓕᒹᓘᓒᓗᓝᒲᓗᓍᓎᓡ")] = pointIndex.ToString();
                                }
                                else
                                {
                                    DataPoint lastPoint4 = series.Points[series.Points.Count - 1];
                                    lastPoint4.YValues[0] -= (double)boxCount * boxSize;
                                    columnBottom -= (double)boxCount * boxSize;
                                    series.Points[series.Points.Count - 1][StringDecoder.Decode("ᒸᓛᓒᓐᓒᓗᓊᓕᒹᓘᓒᓗᓝᒲᓗᓍᓎᓡ")] = pointIndex.ToString();
                                }
                            }
                            else
                            {
                                // A reversal, or the first move, clones the raw point to keep its
                                // X value and properties and then rewrites the range. After a
                                // reversal the new column starts one box past the old edge.
                                // Example, box 1, top 11: a 4-box fall gives Y1 10 and Y0 6. From
                                // bottom 6, high 10 gives 4 boxes, so Y0 is 7 and Y1 is 10.
                                DataPoint newPoint = point.Clone();
                                newPoint[StringDecoder.Decode("ᒸᓛᓒᓐᓒᓗᓊᓕᒹᓘᓒᓗᓝᒲᓗᓍᓎᓡ")] = pointIndex.ToString();
                                newPoint.ownerSeries = series;
                                newPoint.XValue = point.XValue;
                                if (newDirection == 1)
                                {
                                    // Up columns get upColor and a marker attribute. DrawColumn2D
                                    // checks that marker to draw crosses instead of circles.
                                    newPoint.Color = upColor;
                                    newPoint[StringDecoder.Decode("ᒹᓛᓒᓌᓎᒾᓙᒹᓘᓒᓗᓝ")] = StringDecoder.Decode("ᓝᓛᓞᓎ");
                                    newPoint.YValues[0] = columnBottom + (double)((direction != 0) ? boxSize : 0.0);
                                    newPoint.YValues[1] = newPoint.YValues[0] + (double)boxCount * boxSize - (double)((direction != 0) ? boxSize : 0.0);
                                }
                                else
                                {
                                    newPoint.YValues[1] = columnTop - (double)((direction != 0) ? boxSize : 0.0);
                                    newPoint.YValues[0] = newPoint.YValues[1] - (double)boxCount * boxSize;
                                }
                                // The next point's tests measure from this new column's edges.
                                columnTop = newPoint.YValues[1];
                                columnBottom = newPoint.YValues[0];
                                series.Points.Add(newPoint);
                            }
                            direction = newDirection;
                        }
                    }
                }
                pointIndex++;
            }
        }

        /// <summary>
        /// For each hidden series, finds its visible series. Padding applies only when the visible
        /// series is enabled and has a chart area. The attribute read here must be absent or match
        /// the decoded value ignoring case.
        /// </summary>
        static void OnChartCustomize(Dundas.Charting.WebControl.Chart chart)
        {
            bool resized = false;
            foreach (Series series in chart.Series)
            {
                if (series.Name.StartsWith(StringDecoder.Decode("ᒹᒸᒲᒷᒽᒪᒷᒭᒯᒲᒰᒾᒻᒮᓈᒸᒻᒲᒰᒲᒷᒪᒵᓈᒭᒪᒽᒪᓈ")))
                {
                    Series series2 = chart.Series[series.Name.Substring(29)];
                    bool proportional = true;
                    string attribute = series2[StringDecoder.Decode("ᒹᓛᓘᓙᓘᓛᓝᓒᓘᓗᓊᓕᒼᓢᓖᓋᓘᓕᓜ")];
                    if (attribute != null && attribute.ToUpper() != StringDecoder.Decode("ᒽᒻᒾᒮ"))
                    {
                        proportional = false;
                    }
                    if (proportional && series2.Enabled && series2.ChartArea.Length > 0)
                    {
                        // The chart picture is resized at most once per event, and before the
                        // first axis position is read.
                        if (!resized)
                        {
                            resized = true;
                            chart.chartPicture.Resize(chart.chartPicture.chartGraph, false);
                        }
                        ChartArea chartArea = chart.ChartAreas[series2.ChartArea];
                        Axis axis = chartArea.GetAxis(AxisName.X, series2.XAxisType, series2.XSubAxisName);
                        Axis axis2 = chartArea.GetAxis(AxisName.Y, series2.YAxisType, series2.YSubAxisName);
                        if (!chartArea.Area3DStyle.Enable3D)
                        {
                            // Compares one box's height with 80 percent of one X unit, both in
                            // absolute size. A box wider than tall scales the point count by width
                            // over height and pads with empty points, narrowing every column.
                            // Example: 10 columns, box 40 wide and 20 tall, target 20, so 10 empty
                            // points are added. A box taller than wide gives a target of 0 and
                            // adds none.
                            double boxSize = double.Parse(series2[StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝᒫᓘᓡᒼᓒᓣᓎ")], System.Globalization.CultureInfo.InvariantCulture);
                            double boxHeight = System.Math.Abs(axis2.GetPosition(axis2.Minimum) - axis2.GetPosition(axis2.Minimum + boxSize));
                            double boxWidth = System.Math.Abs(axis.GetPosition(1.0) - axis.GetPosition(0.0));
                            boxWidth *= 0.8;
                            SizeF absoluteSize = chart.chartPicture.chartGraph.GetAbsoluteSize(new SizeF((float)boxWidth, (float)boxHeight));
                            int pointCount = 0;
                            if (absoluteSize.Width > absoluteSize.Height)
                            {
                                pointCount = (int)((double)series2.Points.Count * ((double)absoluteSize.Width / (double)absoluteSize.Height));
                            }
                            DataPoint emptyPoint = new DataPoint(series2);
                            emptyPoint.Empty = true;
                            emptyPoint.AxisLabel = StringDecoder.Decode("ᒉ");
                            while (series2.Points.Count < pointCount)
                            {
                                series2.Points.Add(emptyPoint);
                            }
                            // The attribute written here is the one RemoveShadowSeries deletes.
                            // The chart area is then recalculated after the point count changed.
                            series2[StringDecoder.Decode("ᒮᓖᓙᓝᓢᒹᓘᓒᓗᓝᒿᓊᓕᓞᓎ")] = StringDecoder.Decode("ᓃᓎᓛᓘ");
                            chartArea.Recalculate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The stored box size becomes a height on the value axis, taken as the distance between
        /// the view minimum and the view minimum plus one box, both passed through GetLogValue and
        /// GetLinearPosition.
        /// </summary>
        protected override void DrawColumn2D(Dundas.Charting.WebControl.ChartGraphics graph, Dundas.Charting.WebControl.Axis vAxis, System.Drawing.RectangleF rectSize, Dundas.Charting.WebControl.DataPoint point, Dundas.Charting.WebControl.Series ser)
        {
            double boxSize = double.Parse(ser[StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝᒫᓘᓡᒼᓒᓣᓎ")], System.Globalization.CultureInfo.InvariantCulture);
            double boxHeight = vAxis.GetLogValue(vAxis.GetViewMinimum());
            boxHeight = vAxis.GetLinearPosition(boxHeight);
            boxHeight = System.Math.Abs(boxHeight - vAxis.GetLinearPosition(vAxis.GetLogValue(vAxis.GetViewMinimum() + boxSize)));
            // Boxes are stacked downward from the top of the column while more than three quarters
            // of a box still fits. Example: column height 10 with box height 4 draws at 0 and 4,
            // then stops at 8 because only 2 remain, under 3.
            for (float y = rectSize.Y; y < rectSize.Bottom - (float)(boxHeight - boxHeight / 4.0); y += (float)boxHeight)
            {
                RectangleF boxRect = RectangleF.Empty;
                boxRect.X = rectSize.X;
                boxRect.Y = y;
                boxRect.Width = rectSize.Width;
                boxRect.Height = (float)boxHeight;
                boxRect = graph.GetAbsoluteRectangle(boxRect);
                // Each box shrinks by 1 + BorderWidth/2 at top and bottom (integer division, so
                // width 3 gives 2), leaving a gap between neighbouring boxes.
                int inset = 1 + point.BorderWidth / 2;
                boxRect.Y += (float)inset;
                boxRect.Height -= (float)(2 * inset);
                RectangleF shadowRect = new RectangleF(boxRect.Location, boxRect.Size);
                shadowRect.Offset((float)ser.ShadowOffset, (float)ser.ShadowOffset);
                // Marked up points are drawn as two diagonals forming an X, and all others as a
                // circle. A non-zero ShadowOffset first draws the same shape shifted, in
                // ShadowColor, with shadowDrawingMode on, and then draws the shape itself over it.
                if (point.IsAttributeSet(StringDecoder.Decode("ᒹᓛᓒᓌᓎᒾᓙᒹᓘᓒᓗᓝ")))
                {
                    if (ser.ShadowOffset != 0)
                    {
                        graph.shadowDrawingMode = true;
                        graph.DrawLineAbs(ser.ShadowColor, point.BorderWidth, ChartDashStyle.Solid, new PointF(shadowRect.Left, shadowRect.Top), new PointF(shadowRect.Right, shadowRect.Bottom));
                        graph.DrawLineAbs(ser.ShadowColor, point.BorderWidth, ChartDashStyle.Solid, new PointF(shadowRect.Left, shadowRect.Bottom), new PointF(shadowRect.Right, shadowRect.Top));
                        graph.shadowDrawingMode = false;
                    }
                    graph.DrawLineAbs(point.Color, point.BorderWidth, ChartDashStyle.Solid, new PointF(boxRect.Left, boxRect.Top), new PointF(boxRect.Right, boxRect.Bottom));
                    graph.DrawLineAbs(point.Color, point.BorderWidth, ChartDashStyle.Solid, new PointF(boxRect.Left, boxRect.Bottom), new PointF(boxRect.Right, boxRect.Top));
                }
                else
                {
                    if (ser.ShadowOffset != 0)
                    {
                        graph.shadowDrawingMode = true;
                        using (Pen pen = new Pen(ser.ShadowColor, (float)point.BorderWidth))
                        {
                            graph.DrawCircleAbs(pen, null, shadowRect, 1, false);
                        }
                        graph.shadowDrawingMode = false;
                    }
                    using (Pen pen2 = new Pen(point.Color, (float)point.BorderWidth))
                    {
                        graph.DrawCircleAbs(pen2, null, boxRect, 1, false);
                    }
                }
            }
        }

        public override string Name
        {
            get
            {
                return StringDecoder.Decode("ᒹᓘᓒᓗᓝᒪᓗᓍᒯᓒᓐᓞᓛᓎ");
            }
        }

        public override Image GetImage(ChartTypeRegistry registry)
        {
            // The icon resource key is the chart type name followed by a decoded suffix.
            return (Image)registry.ResourceManager.GetObject(Name + StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ"));
        }
    }
}
