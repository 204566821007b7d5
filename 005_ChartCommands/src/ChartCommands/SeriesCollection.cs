/*
 * Wraps a chart library series collection together with the service container it was built from,
 * and adds palette coloring, paint-time marker assignment and value-range queries over named
 * series. AttachPaintHandlers hooks OnPaint and OnAfterPaint to the container's ChartImage. On
 * each paint, OnPaint refreshes every series through UpdateSeriesAttributes, which calls
 * AssignSeriesColors when the wrapper's palette or custom colors are set, and then hands out
 * marker styles. The Get* methods scan the points of series looked up by name; most skip empty
 * points and NaN Y values, and the stack and sum variants walk point indexes across several series
 * in parallel. Chart, ChartImage and ChartTypeRegistry are fetched from the shared container each
 * time they are needed.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.ChartTypes;
using Dundas.Charting.WebControl.Utilities;
namespace ChartCommands
{
    internal class SeriesCollection : IServiceProvider
    {
        /// <summary>
        /// Gives direct access to the inner library collection created in the constructor; every
        /// query below reads this same instance.
        /// </summary>
        public Dundas.Charting.WebControl.SeriesCollection Items
        {
            get
            {
                return seriesCollection;
            }
        }

        /// <summary>
        /// Only the container constructor can be called from outside the class, so no instance is
        /// created without the null check.
        /// </summary>
        private SeriesCollection()
        {
        }

        /// <summary>
        /// Requires a non-null container, which is kept for later service lookups and also passed
        /// to the inner library collection.
        /// </summary>
        public SeriesCollection(IServiceContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᒿᓊᓕᓒᓍᒉᒼᓎᓛᓟᓒᓌᓎᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒉᓘᓋᓓᓎᓌᓝᒉᓖᓞᓜᓝᒉᓋᓎᒉᓙᓛᓘᓟᓒᓍᓎᓍ"));
            }
            this.serviceContainer = container;
            this.seriesCollection = new Dundas.Charting.WebControl.SeriesCollection(container);
        }

        /// <summary>
        /// Answers only a request for this wrapper's own type, by returning the instance itself.
        /// Any other type throws ArgumentException instead of returning null, so callers cannot
        /// probe this provider for optional services.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(SeriesCollection))
            {
                return this;
            }

            throw new ArgumentException(StringDecoder.Decode("ᒽᓑᓎᒉᓍᓊᓝᓊᒉᓖᓊᓗᓊᓐᓎᓛᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓙᓛᓘᓟᓒᓍᓎᒉᓜᓎᓛᓟᓒᓌᓎᒉᓘᓏᒉᓝᓢᓙᓎᒣᒉ") + serviceType.ToString());
        }

        /// <summary>
        /// Subscribes both paint handlers to the ChartImage service. If the container has no
        /// ChartImage, the cast yields null and the += throws NullReferenceException. Each call
        /// adds another subscription, so calling it twice runs every handler twice per paint.
        /// </summary>
        internal void AttachPaintHandlers()
        {
            ChartImage chartImage = (ChartImage)this.serviceContainer.GetService(typeof(ChartImage));
            chartImage.Paint += this.OnPaint;
            chartImage.AfterPaint += this.OnAfterPaint;
        }

        /// <summary>
        /// Runs before each paint and visits every series in order. It refreshes the series' colors
        /// and attributes, then gives an automatic marker style to any series that has no marker
        /// but whose legend image style is Marker.
        /// </summary>
        private void OnPaint(object sender, ChartPaintEventArgs e)
        {
            // Marker styles are handed out as the enum values 1 through 9 and then start again at
            // 1. For example, after value 9 is assigned the counter becomes 10 and is reset, so
            // the tenth series needing a marker gets 1 again.
            int markerIndex = 1;
            for (int i = 0; i < this.Items.Count; i++)
            {
                Series series = this.Items[i];
                series.j = false;
                series.i = false;
                IChartType chartType = e.a().a().GetChartType(series.ChartType);
                // Palette colors go to individual points when the chart type asks for it, or when
                // the series has its own palette or custom colors.
                bool applyToPoints = chartType.ApplyPaletteColorsToPoints;
                if (series.Palette != ChartColorPalette.None || series.PaletteCustomColors.Length > 0)
                {
                    applyToPoints = true;
                }
                // Whole-series coloring depends only on the wrapper's own Palette and
                // PaletteCustomColors, so this value is the same for every series.
                bool assignColors = this.Palette != ChartColorPalette.None || this.PaletteCustomColors.Length > 0;
                bool applyPalette = applyToPoints;
                string[] names = new string[1];
                names[0] = series.Name;
                // AssignSeriesColors walks the whole collection, so when assignColors is true the
                // full color pass repeats once per series on every paint.
                this.UpdateSeriesAttributes(assignColors, applyPalette, names);
                // A marker this handler assigned on an earlier paint, shown by aqh, is cleared
                // first. Markers are therefore reassigned from scratch in series order on each
                // paint, while a marker style set with aqh false is left as it is.
                if (series.aqh)
                {
                    series.MarkerStyle = MarkerStyle.None;
                    series.aqh = false;
                }
                if (chartType.GetLegendImageStyle(series) == LegendImageStyle.Marker && series.MarkerStyle == MarkerStyle.None)
                {
                    series.MarkerStyle = (MarkerStyle)markerIndex++;
                    series.aqh = true;
                    if (markerIndex > 9)
                    {
                        markerIndex = 1;
                    }
                }
            }
        }

        /// <summary>
        /// After each paint, calls a on every series with the chart's site. When that call returns
        /// true, the index is stepped back so the same position is visited again. Nothing happens
        /// if the container holds no Chart.
        /// </summary>
        private void OnAfterPaint(object sender, ChartPaintEventArgs e)
        {
            Chart chart = (Chart)this.serviceContainer.GetService(typeof(Chart));
            if (chart != null)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    Series series = this.Items[i];
                    if (series.a(chart.Site))
                    {
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each qualifying series the next palette color through aqs, wrapping around the
        /// list, and non-empty custom colors win over the named palette. A series qualifies only
        /// when its ChartArea matches an area and either its Color is empty or its b value is true.
        /// With three colors and four qualifying series, the indexes used are 0, 1, 2, 0.
        /// </summary>
        internal void AssignSeriesColors()
        {
            if (this.Palette != ChartColorPalette.None || this.PaletteCustomColors.Length > 0)
            {
                int colorIndex = 0;
                int secondaryIndex = 0;
                // When ChartPaletteColors.a returns null, arb is left untouched; otherwise that
                // list cycles with its own independent index.
                Color[] secondaryColors = ChartPaletteColors.a(this.palette);
                Color[] colors = (this.PaletteCustomColors.Length > 0) ? this.PaletteCustomColors : ChartPaletteColors.GetPaletteColors(this.palette);
                IEnumerator enumerator = this.seriesCollection.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Series series = (Series)enumerator.Current;
                        bool inChartArea = false;
                        // An empty ChartArea leaves inChartArea false, so such a series never
                        // receives a color here.
                        if (series.ChartArea.Length > 0)
                        {
                            ChartImage chartImage = (ChartImage)this.serviceContainer.GetService(typeof(ChartImage));
                            if (chartImage != null)
                            {
                                foreach (ChartArea chartArea in chartImage.ChartAreas)
                                {
                                    // Area names are compared case-insensitively under the current
                                    // culture.
                                    if (string.Compare(chartArea.Name, series.ChartArea, true, CultureInfo.CurrentCulture) == 0)
                                    {
                                        inChartArea = true;
                                        break;
                                    }
                                }
                                // A series naming an area that does not exist still qualifies when
                                // its area name matches the fixed decoded name and the chart has
                                // at least one area.
                                if (!inChartArea && string.Compare(series.ChartArea, StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ"), true, CultureInfo.CurrentCulture) == 0 && chartImage.ChartAreas.Count > 0)
                                {
                                    inChartArea = true;
                                }
                            }
                        }
                        if (inChartArea && (series.Color == Color.Empty || ((DataPointAttributes)series).b))
                        {
                            series.aqs = colors[colorIndex++];
                            if (secondaryColors != null)
                            {
                                series.arb = secondaryColors[secondaryIndex++];
                                if (secondaryIndex >= secondaryColors.Length)
                                {
                                    secondaryIndex = 0;
                                }
                            }
                            ((DataPointAttributes)series).b = true;
                            if (colorIndex >= colors.Length)
                            {
                                colorIndex = 0;
                            }
                        }
                    }
                }
                finally
                {
                    // Disposes the enumerator if it supports IDisposable, as a foreach loop would.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Optionally runs the full color pass, then calls a on each named series with the chart's
        /// site and applyPalette. With no Chart in the container, the color pass still runs but the
        /// per-series calls are skipped.
        /// </summary>
        internal void UpdateSeriesAttributes(bool assignColors, bool applyPalette, params string[] seriesNames)
        {
            if (assignColors)
            {
                this.AssignSeriesColors();
            }
            Chart chart = (Chart)this.serviceContainer.GetService(typeof(Chart));
            if (chart == null)
            {
                return;
            }
            foreach (string name in seriesNames)
            {
                this.Items[name].a(chart.Site, applyPalette);
            }
        }

        /// <summary>
        /// This is the single place where the range queries test whether a point is empty.
        /// </summary>
        private bool IsEmptyPoint(DataPoint point)
        {
            return point.Empty;
        }

        /// <summary>
        /// Returns the largest point count among the named series. With no names it returns 0, so
        /// the index-walking methods below return their starting values.
        /// </summary>
        internal int GetMaxPointCount(params string[] seriesNames)
        {
            int result = 0;
            foreach (string name in seriesNames)
            {
                result = Math.Max(result, this.seriesCollection[name].Points.Count);
            }
            return result;
        }

        /// <summary>
        /// Returns the maximum of one Y value index across non-empty points, ignoring NaN values,
        /// and double.MinValue when nothing qualifies. yValueIndex is used unchecked against each
        /// point's YValues.
        /// </summary>
        internal double GetMaxYValue(int yValueIndex, params string[] seriesNames)
        {
            double max = double.MinValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint) && !double.IsNaN(dataPoint.YValues[yValueIndex]))
                    {
                        max = Math.Max(max, dataPoint.YValues[yValueIndex]);
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Works like GetMaxYValue but reads every Y value of each non-empty point; returns
        /// double.MinValue when nothing qualifies.
        /// </summary>
        internal double GetMaxYValueAll(params string[] seriesNames)
        {
            double max = double.MinValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint))
                    {
                        foreach (double value in dataPoint.YValues)
                        {
                            if (!double.IsNaN(value))
                            {
                                max = Math.Max(max, value);
                            }
                        }
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Returns the maximum XValue over all points. Unlike the Y queries, empty points are not
        /// skipped, and double.MinValue comes back when there are no points.
        /// </summary>
        internal double GetMaxXValue(params string[] seriesNames)
        {
            double result = double.MinValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    result = Math.Max(result, dataPoint.XValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns both X bounds in one pass over every point, empty ones included. With no points,
        /// min stays double.MaxValue and max stays double.MinValue, so min greater than max marks
        /// an empty range.
        /// </summary>
        internal void GetXValueRange(out double min, out double max, params string[] seriesNames)
        {
            max = double.MinValue;
            min = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    max = Math.Max(max, dataPoint.XValue);
                    min = Math.Min(min, dataPoint.XValue);
                }
            }
        }

        /// <summary>
        /// Computes the Y range for one value index over non-empty points, skipping NaN values.
        /// When nothing is found it returns the same inverted sentinels.
        /// </summary>
        internal void GetYValueRange(int yValueIndex, out double min, out double max, params string[] seriesNames)
        {
            max = double.MinValue;
            min = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint))
                    {
                        double value = dataPoint.YValues[yValueIndex];
                        if (!double.IsNaN(value))
                        {
                            max = Math.Max(max, value);
                            min = Math.Min(min, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes the Y range over every Y value of non-empty points, skipping NaN values;
        /// returns inverted sentinels when nothing is found.
        /// </summary>
        internal void GetAllYValueRange(out double min, out double max, params string[] seriesNames)
        {
            max = double.MinValue;
            min = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint))
                    {
                        foreach (double value in dataPoint.YValues)
                        {
                            if (!double.IsNaN(value))
                            {
                                max = Math.Max(max, value);
                                min = Math.Min(min, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like GetAllYValueRange but takes the series directly as an ArrayList. Every item
        /// must be a Series, or the cast throws InvalidCastException.
        /// </summary>
        internal void GetSeriesYRange(System.Collections.ArrayList seriesList, out double min, out double max)
        {
            max = double.MinValue;
            min = double.MaxValue;
            foreach (object item in seriesList)
            {
                Series series = (Series)item;
                foreach (DataPoint dataPoint in series.Points)
                {
                    if (!this.IsEmptyPoint(dataPoint))
                    {
                        foreach (double value in dataPoint.YValues)
                        {
                            if (!double.IsNaN(value))
                            {
                                max = Math.Max(max, value);
                                min = Math.Min(min, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the highest stack top at any point index, counting only series whose chart type
        /// has StackSign set and skipping indexes past a series' length. At each index, positive
        /// values of stacked series are summed and compared with the largest unstacked value, which
        /// starts at 0. For example, stacked 3, -2 and 4 with unstacked 5 give max(7, 5) = 7.
        /// </summary>
        internal double GetMaxPositiveStack(int yValueIndex, params string[] seriesNames)
        {
            double result = 0.0;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double stackSum = 0.0;
                double unstackedMax = 0.0;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i)
                    {
                        // The registry is fetched and the chart type resolved for every series at
                        // every index, so the work grows with points times series.
                        ChartTypeRegistry chartTypeRegistry = (ChartTypeRegistry)this.serviceContainer.GetService(typeof(ChartTypeRegistry));
                        IChartType chartType = chartTypeRegistry.GetChartType(this.seriesCollection[name].ChartType);
                        if (chartType.StackSign)
                        {
                            if (chartType.Stacked)
                            {
                                if (this.seriesCollection[name].Points[i].YValues[yValueIndex] > 0.0)
                                {
                                    stackSum += this.seriesCollection[name].Points[i].YValues[yValueIndex];
                                }
                            }
                            else
                            {
                                unstackedMax = Math.Max(unstackedMax, this.seriesCollection[name].Points[i].YValues[yValueIndex]);
                            }
                        }
                    }
                }
                stackSum = Math.Max(stackSum, unstackedMax);
                result = Math.Max(result, stackSum);
            }
            return result;
        }

        /// <summary>
        /// Counterpart of GetMaxPositiveStack for series whose chart type lacks StackSign. NaN
        /// values are skipped, and both stacked and unstacked values count whatever their sign. The
        /// result starts at 0 and only takes larger per-index values.
        /// </summary>
        internal double GetMaxStackedOthers(int yValueIndex, params string[] seriesNames)
        {
            double result = 0.0;
            double stackMax = double.MinValue;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double stackSum = 0.0;
                double unstackedMax = 0.0;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i)
                    {
                        ChartTypeRegistry chartTypeRegistry = (ChartTypeRegistry)this.serviceContainer.GetService(typeof(ChartTypeRegistry));
                        IChartType chartType = chartTypeRegistry.GetChartType(this.seriesCollection[name].ChartType);
                        if (!chartType.StackSign)
                        {
                            if (!double.IsNaN(this.seriesCollection[name].Points[i].YValues[yValueIndex]))
                            {
                                if (chartType.Stacked)
                                {
                                    stackMax = double.MinValue;
                                    stackSum += this.seriesCollection[name].Points[i].YValues[yValueIndex];
                                    if (stackSum > stackMax)
                                    {
                                        stackMax = stackSum;
                                    }
                                }
                                else
                                {
                                    unstackedMax = Math.Max(unstackedMax, this.seriesCollection[name].Points[i].YValues[yValueIndex]);
                                }
                            }
                        }
                    }
                }
                stackMax = Math.Max(stackMax, unstackedMax);
                result = Math.Max(result, stackMax);
            }
            return result;
        }

        /// <summary>
        /// Finds the largest sum of positive XValues at the same point index across the named
        /// series. For example, X values 2, -1 and 3 at one index add up to 5. The result starts at
        /// 0, so it stays 0 when no positive values exist.
        /// </summary>
        internal double GetMaxXSum(params string[] seriesNames)
        {
            double result = 0.0;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double sum = 0.0;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i)
                    {
                        if (this.seriesCollection[name].Points[i].XValue > 0.0)
                        {
                            sum += this.seriesCollection[name].Points[i].XValue;
                        }
                    }
                }
                result = Math.Max(result, sum);
            }
            return result;
        }

        /// <summary>
        /// Returns the minimum of one Y value index over non-empty points, skipping NaN values, and
        /// double.MaxValue when none qualify.
        /// </summary>
        internal double GetMinYValue(int yValueIndex, params string[] seriesNames)
        {
            double min = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint) && !double.IsNaN(dataPoint.YValues[yValueIndex]))
                    {
                        min = Math.Min(min, dataPoint.YValues[yValueIndex]);
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// Returns the minimum over every Y value of non-empty points, skipping NaN values, and
        /// double.MaxValue when none qualify.
        /// </summary>
        internal double GetMinYValueAll(params string[] seriesNames)
        {
            double min = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    if (!this.IsEmptyPoint(dataPoint))
                    {
                        foreach (double value in dataPoint.YValues)
                        {
                            if (!double.IsNaN(value))
                            {
                                min = Math.Min(min, value);
                            }
                        }
                    }
                }
            }
            return min;
        }

        /// <summary>
        /// Returns the minimum XValue over all points, empty ones included, and double.MaxValue
        /// when there are no points.
        /// </summary>
        internal double GetMinXValue(params string[] seriesNames)
        {
            double result = double.MaxValue;
            foreach (string name in seriesNames)
            {
                foreach (DataPoint dataPoint in this.seriesCollection[name].Points)
                {
                    result = Math.Min(result, dataPoint.XValue);
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the lowest stack bottom at any point index for series whose chart type has
        /// StackSign. At each index, negative values of stacked series are summed and compared with
        /// the lowest unstacked value, which starts at 0. For example, stacked -3, 2 and -4 with
        /// unstacked -5 give min(-7, -5) = -7. With no names or no points, the result stays
        /// double.MaxValue.
        /// </summary>
        internal double GetMinNegativeStack(int yValueIndex, params string[] seriesNames)
        {
            double result = double.MaxValue;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double stackSum = 0.0;
                double unstackedMin = 0.0;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i)
                    {
                        ChartTypeRegistry chartTypeRegistry = (ChartTypeRegistry)this.serviceContainer.GetService(typeof(ChartTypeRegistry));
                        IChartType chartType = chartTypeRegistry.GetChartType(this.seriesCollection[name].ChartType);
                        if (chartType.StackSign)
                        {
                            if (!double.IsNaN(this.seriesCollection[name].Points[i].YValues[yValueIndex]))
                            {
                                if (chartType.Stacked)
                                {
                                    if (this.seriesCollection[name].Points[i].YValues[yValueIndex] < 0.0)
                                    {
                                        stackSum += this.seriesCollection[name].Points[i].YValues[yValueIndex];
                                    }
                                }
                                else
                                {
                                    unstackedMin = Math.Min(unstackedMin, this.seriesCollection[name].Points[i].YValues[yValueIndex]);
                                }
                            }
                        }
                    }
                }
                stackSum = Math.Min(stackSum, unstackedMin);
                // When nothing below zero was found at this index, the method uses the Y value of
                // the last point of the first named series, whatever the index. This step reads
                // seriesNames[0] and the last point of that series.
                if (stackSum == 0.0)
                {
                    stackSum = this.seriesCollection[seriesNames[0]].Points[this.seriesCollection[seriesNames[0]].Points.Count - 1].YValues[yValueIndex];
                }
                result = Math.Min(result, stackSum);
            }
            return result;
        }

        /// <summary>
        /// Works like GetMinNegativeStack but for series whose chart type lacks StackSign, and has
        /// no fallback. stackMin restarts at double.MaxValue for each index and tracks the lowest
        /// running sum of negative stacked values, while unstacked values of any sign feed
        /// unstackedMin, which starts at 0. Each per-index value is therefore at most 0. For
        /// example, stacked -2 and -3 with unstacked 4 give min(0, -5) = -5.
        /// </summary>
        internal double GetMinNegativeStackOthers(int yValueIndex, params string[] seriesNames)
        {
            double result = double.MaxValue;
            double stackMin = double.MaxValue;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double stackSum = 0.0;
                double unstackedMin = 0.0;
                stackMin = double.MaxValue;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i)
                    {
                        ChartTypeRegistry chartTypeRegistry = (ChartTypeRegistry)this.serviceContainer.GetService(typeof(ChartTypeRegistry));
                        IChartType chartType = chartTypeRegistry.GetChartType(this.seriesCollection[name].ChartType);
                        if (!chartType.StackSign)
                        {
                            if (!double.IsNaN(this.seriesCollection[name].Points[i].YValues[yValueIndex]))
                            {
                                if (chartType.Stacked)
                                {
                                    if (this.seriesCollection[name].Points[i].YValues[yValueIndex] < 0.0)
                                    {
                                        stackSum += this.seriesCollection[name].Points[i].YValues[yValueIndex];
                                        if (stackSum < stackMin)
                                        {
                                            stackMin = stackSum;
                                        }
                                    }
                                }
                                else
                                {
                                    unstackedMin = Math.Min(unstackedMin, this.seriesCollection[name].Points[i].YValues[yValueIndex]);
                                }
                            }
                        }
                    }
                }
                stackMin = Math.Min(unstackedMin, stackMin);
                result = Math.Min(result, stackMin);
            }
            return result;
        }

        /// <summary>
        /// Finds the lowest sum of negative XValues at the same point index. The result starts at
        /// 0, so it is never above 0.
        /// </summary>
        internal double GetMinXSum(params string[] seriesNames)
        {
            double result = 0.0;
            double pointCount = this.GetMaxPointCount(seriesNames);
            for (int i = 0; i < pointCount; i++)
            {
                double sum = 0.0;
                foreach (string name in seriesNames)
                {
                    if (this.seriesCollection[name].Points.Count > i && this.seriesCollection[name].Points[i].XValue < 0.0)
                    {
                        sum += this.seriesCollection[name].Points[i].XValue;
                    }
                }
                result = Math.Min(result, sum);
            }
            return result;
        }

        /// <summary>
        /// Returns the largest percentage that the summed values make of the total at any point
        /// index. It walks the point count of the first named series and reads Y value 0 of every
        /// named series at each index. With absolute set, the total is the sum of magnitudes and
        /// only positive values form the share; otherwise the share is the plain sum and the total
        /// is its magnitude. For example, absolute with 30, -10 and 20 gives 50 / 60 × 100 ≈ 83.3.
        /// Indexes whose total is 0 are skipped, and the result starts at 0.
        /// </summary>
        internal double GetMaxPercentOfTotal(bool absolute, int yValueIndex, params string[] seriesNames)
        {
            double result = 0.0;
            Series[] seriesArray = new Series[seriesNames.Length];
            int index = 0;
            foreach (string name in seriesNames)
            {
                seriesArray[index++] = this.seriesCollection[name];
            }
            try
            {
                for (int j = 0; j < this.seriesCollection[seriesNames[0]].Points.Count; j++)
                {
                    double total = 0.0;
                    double part = 0.0;
                    foreach (Series series in seriesArray)
                    {
                        if (absolute)
                        {
                            total += Math.Abs(series.Points[j].YValues[0]);
                        }
                        else
                        {
                            total += series.Points[j].YValues[0];
                        }
                        if (series.Points[j].YValues[0] > 0.0 || !absolute)
                        {
                            part += series.Points[j].YValues[0];
                        }
                    }
                    total = Math.Abs(total);
                    if (total != 0.0)
                    {
                        result = Math.Max(result, part / total * 100.0);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure is rethrown as InvalidOperationException without the original
                // exception, for example a named series with fewer points than the first, or an
                // empty name list that breaks seriesNames[0].
                throw new InvalidOperationException(StringDecoder.Decode("ᒱᓞᓗᓍᓛᓎᓍᒉᓙᓎᓛᓌᓎᓗᓝᒉᓜᓝᓊᓌᓔᓎᓍᒉᓜᓎᓛᓒᓎᓜᒉᓖᓞᓜᓝᒉᓑᓊᓟᓎᒉᓝᓑᓎᒉᓜᓊᓖᓎᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓙᓘᓒᓗᓝᓜᒗ"));
            }
            return result;
        }

        /// <summary>
        /// Mirrors GetMaxPercentOfTotal but keeps the smallest percentage, starting from 0; with
        /// absolute set, only negative values form the share. For example, absolute with 30, -10
        /// and 20 gives -10 / 60 × 100 ≈ -16.7.
        /// </summary>
        internal double GetMinPercentOfTotal(bool absolute, int yValueIndex, params string[] seriesNames)
        {
            double result = 0.0;
            Series[] seriesArray = new Series[seriesNames.Length];
            int index = 0;
            foreach (string name in seriesNames)
            {
                seriesArray[index++] = this.seriesCollection[name];
            }
            try
            {
                for (int j = 0; j < this.seriesCollection[seriesNames[0]].Points.Count; j++)
                {
                    double total = 0.0;
                    double part = 0.0;
                    foreach (Series series in seriesArray)
                    {
                        if (absolute)
                        {
                            total += Math.Abs(series.Points[j].YValues[0]);
                        }
                        else
                        {
                            total += series.Points[j].YValues[0];
                        }
                        if (series.Points[j].YValues[0] < 0.0 || !absolute)
                        {
                            part += series.Points[j].YValues[0];
                        }
                    }
                    total = Math.Abs(total);
                    if (total != 0.0)
                    {
                        result = Math.Min(result, part / total * 100.0);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows failures the same way as GetMaxPercentOfTotal.
                throw new InvalidOperationException(StringDecoder.Decode("ᒱᓞᓗᓍᓛᓎᓍᒉᓙᓎᓛᓌᓎᓗᓝᒉᓜᓝᓊᓌᓔᓎᓍᒉᓜᓎᓛᓒᓎᓜᒉᓖᓞᓜᓝᒉᓑᓊᓟᓎᒉᓝᓑᓎᒉᓜᓊᓖᓎᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓙᓘᓒᓗᓝᓜᒗ"));
            }
            return result;
        }

        /// <summary>
        /// AssignSeriesColors uses this palette when no custom colors are set.
        /// ChartColorPalette.None together with an empty custom array turns whole-series coloring
        /// off in OnPaint.
        /// </summary>
        public ChartColorPalette Palette
        {
            get
            {
                return palette;
            }
            set
            {
                palette = value;
            }
        }

        /// <summary>
        /// Non-empty custom colors take precedence over Palette. A null value makes the Length
        /// checks in OnPaint and AssignSeriesColors throw NullReferenceException.
        /// </summary>
        public Color[] PaletteCustomColors
        {
            set
            {
                paletteCustomColors = value;
            }

            get
            {
                return paletteCustomColors;
            }
        }

        /// <summary>
        /// Inner library collection that holds the actual series, created once in the constructor.
        /// </summary>
        private Dundas.Charting.WebControl.SeriesCollection seriesCollection;

        /// <summary>
        /// Shared with the inner collection; every Chart, ChartImage and ChartTypeRegistry lookup
        /// in this class goes through it.
        /// </summary>
        internal IServiceContainer serviceContainer;

        private ChartColorPalette palette = ChartColorPalette.Default;

        /// <summary>
        /// Starts as an empty array rather than null, so the Length checks work before any value is
        /// assigned.
        /// </summary>
        private Color[] paletteCustomColors = new Color[0];
    }
}
