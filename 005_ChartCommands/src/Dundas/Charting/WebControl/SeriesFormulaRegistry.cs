using System;
using System.Collections;

namespace Dundas.Charting.WebControl
{
    /// <summary>
    /// Registry of formulas applied to chart series.
    /// </summary>
    internal class SeriesFormulaRegistry
    {
        #region Class FormulaInfo definition

        /// <summary>
        /// Formula information class. Handle all information about formula.
        /// </summary>
        internal class FormulaInfo
        {
            // Parent Series
            internal Series ParentSeries;

            // Formula Series
            internal Series FormulaSeries;

            // Formula name string
            internal string FormulaName = String.Empty;

            // Formula parameters string
            internal string Parameters = String.Empty;

            /// <summary>
            /// The name is stored lower-cased and every lookup lower-cases its argument, so formula
            /// names match regardless of case. A null name throws here.
            /// </summary>
            internal FormulaInfo(Series parentSeries, Series formulaSeries, string formulaName, string parameters)
            {
                // The Parent Series
                this.ParentSeries = parentSeries;

                // The Formula Series
                this.FormulaSeries = formulaSeries;

                // The Formula Name
                this.FormulaName = formulaName.ToLower();

                // The Formula Parameters
                this.Parameters = parameters;
            }
        }

        #endregion

        #region Private class members

        // Reference to chart UI
        private ChartUI chartUI;

        // Main registry table where stored information about all applied formulas
        // - Key = Series, Value = Array of formulas
        private Hashtable seriesTable = new Hashtable();

        #endregion

        #region Contructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal SeriesFormulaRegistry(ChartUI parent)
        {
            // Chart UI
            this.chartUI = parent;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds array with formulas information
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="doInspect">Indicates that find and current array will be inspected fore outdated objects</param>
        /// <returns>Array with information about applied formulas</returns>
        internal ArrayList GetFormulaInfoArray(Series series, bool doInspect)
        {
            // Inspect (on need) current existing array with formula objects
            if (doInspect)
            {
                // Inspection prunes the whole table, not just this series: entries whose parent or
                // formula series has left the chart are dropped.
                this.InspectChanges(series);
            }

            // A lookup for a series with no entry stores a new empty list, so even read-only
            // callers add keys to the table.
            if (this.seriesTable.ContainsKey(series))
                return (ArrayList)this.seriesTable[series];

            ArrayList list = new ArrayList();
            this.seriesTable.Add(series, list);
            return list;
        }

        /// <summary>
        /// Adds formula object into registry
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="newSeries">New formula series</param>
        /// <param name="formulaName">Formula name</param>
        /// <param name="parameters">Formula parameters</param>
        internal void AddFormulaInfo(Series series, Series newSeries, string formulaName, string parameters)
        {
            // Check that formula already exist for this series and formula name
            FormulaInfo info = this.GetFormulaInfo(series, formulaName);

            // An existing name for this parent keeps its entry; the new series and parameters are
            // discarded.
            if (info == null)
            {
                ArrayList list = this.GetFormulaInfoArray(series, true);
                list.Add(new FormulaInfo(series, newSeries, formulaName, parameters));
            }
        }

        /// <summary>
        /// Deletes formula object from registry
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="formulaName">Formula name</param>
        internal void DeleteFormulaInfo(Series series, string formulaName)
        {
            // Check that formula already exist for this series and formula name
            FormulaInfo info = this.GetFormulaInfo(series, formulaName);

            if (info != null)
            {
                // The entry found above is removed by reference from the same list the lookup
                // searched.
                ArrayList list = this.GetFormulaInfoArray(series, true);
                list.Remove(info);
            }
        }

        /// <summary>
        /// Returns existed formula information object
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="formulaName">Formula name</param>
        /// <returns>Information about formula</returns>
        internal FormulaInfo GetFormulaInfoNoInspect(Series series, string formulaName)
        {
            // Extract array with formula info
            ArrayList list = this.GetFormulaInfoArray(series, false);

            // Find registry entry on name
            foreach (FormulaInfo info in list)
                if (info.FormulaName == formulaName.ToLower())
                    return info;

            // Return empty formula
            return null;
        }

        /// <summary>
        /// Returns existed formula information object
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="formulaName">Formula name</param>
        /// <returns>Information about formula</returns>
        internal FormulaInfo GetFormulaInfo(Series series, string formulaName)
        {
            // Extract array with formula info
            ArrayList list = this.GetFormulaInfoArray(series, true);

            // Find registry entry on name
            foreach (FormulaInfo info in list)
                if (info.FormulaName == formulaName.ToLower())
                {
                    // Only the first entry with this name is considered; if its formula series has
                    // left the chart, the result is null rather than a later entry.
                    if (series.chart.Series.IndexOf(info.FormulaSeries) != -1)
                        return info;

                    return null;
                }

            // Return empty formula
            return null;
        }

        /// <summary>
        /// Automatically inspect registry for deleted series or formula objects, 
        /// and delete them from registry
        /// </summary>
        /// <param name="_series">Main series</param>
        private void InspectChanges(Series _series)
        {
            // A series with no chart reference finds the chart through its service container
            // instead.
            Chart chart = _series.chart;
            if (chart == null)
                chart = _series.serviceContainer.GetService(typeof(Chart)) as Chart;

            ArrayList list = null;
            // Removals are collected first and applied after the loops, because removing from a
            // Hashtable or ArrayList while enumerating it throws InvalidOperationException.
            ArrayList removeSeriesList = new ArrayList();

            // Check all registered series
            foreach (Series series in this.seriesTable.Keys)
            {
                // If this series no more exist in the chart
                if (!chart.Series.Contains(series))
                {
                    // Remember it for remove formula registry from collection
                    removeSeriesList.Add(series);
                }
                else
                {
                    // Get list of formulas for specified series
                    list = (ArrayList)this.seriesTable[series];
                    ArrayList removeFormulaList = new ArrayList();

                    // List all formulas
                    foreach (FormulaInfo item in list)
                    {
                        // Check if series is deleted by user
                        if (!chart.Series.Contains(item.FormulaSeries))
                        {
                            removeFormulaList.Add(item);
                        }
                    }

                    // Remove registry entries
                    foreach (FormulaInfo item in removeFormulaList)
                    {
                        list.Remove(item);
                    }
                }
            }

            // Remove registry entries for series
            foreach (Series series in removeSeriesList)
            {
                this.seriesTable.Remove(series);
            }

        }

        /// <summary>
        /// Return information about formula
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="type">Command type used as formula name</param>
        /// <returns>Information about formula</returns>
        internal FormulaInfo GetFormulaInfo(Series series, ChartCommandType type)
        {
            // The enum member name serves as the formula name; the comparison is case-insensitive.
            return this.GetFormulaInfo(series, type.ToString());
        }

        /// <summary>
        /// Return parent series for specified formula series
        /// </summary>
        /// <param name="formulaSeries">Formula series</param>
        /// <returns>Parent series</returns>
        internal Series GetParentSeries(Series formulaSeries)
        {
            // Result
            Series resSeries = null;

            // Series formula list
            ArrayList formulaList = null;

            // Check that series is already registered
            ICollection mainSeriesCollection = this.seriesTable.Keys;
            // The keys are copied to an array first, because each InspectChanges call can remove
            // keys from the table being walked. Each call examines every registered series.
            Series[] mainSeriesArray = new Series[mainSeriesCollection.Count];
            mainSeriesCollection.CopyTo(mainSeriesArray, 0);

            // Inspect for all series
            int i;
            for (i = 0; i < mainSeriesArray.Length; ++i)
                this.InspectChanges(mainSeriesArray[i]);

            // Check formulas for all series
            foreach (Series series in this.seriesTable.Keys)
            {
                // Extract array with formula info
                formulaList = (ArrayList)this.seriesTable[series];

                // Find registry entry on name
                foreach (FormulaInfo info in formulaList)
                    if (info.FormulaSeries == formulaSeries)
                        return info.ParentSeries;
            }

            // Return null
            return resSeries;
        }

        /// <summary>
        /// Return formula parameters, on specified formula series
        /// </summary>
        /// <param name="formulaSeries">Formula series</param>
        /// <returns>Formula parameters</returns>
        internal string GetFormulaParams(Series formulaSeries)
        {
            // Check for all series data
            ArrayList list = null;

            // Check formulas for all series
            foreach (Series series in new ArrayList(this.seriesTable.Keys))
            {
                // Extract array with formula info
                list = this.GetFormulaInfoArray(series, true);

                // Find registry entry on name
                foreach (FormulaInfo info in list)
                    if (info.FormulaSeries == formulaSeries)
                        return info.Parameters;
            }

            // Return empty formula
            return String.Empty;
        }

        /// <summary>
        /// Returns flag that indicates that formula with specified name and series is already in use
        /// </summary>
        /// <param name="series">Parent series</param>
        /// <param name="formulaName">Formula name</param>
        /// <returns>True if the formula is present</returns>
        internal bool IsPresentFormula(Series series, string formulaName)
        {
            // Get information about formula
            FormulaInfo info = this.GetFormulaInfo(series, formulaName);
            // False also when the name is registered but its formula series is no longer in the
            // chart.
            if (info == null)
                return false;

            return true;
        }

        /// <summary>
        /// Set raw formula data
        /// </summary>
        /// <param name="formulaData">Array with formula data</param>
        internal void SetFormulaData(string[] formulaData)
        {
            // Chart control
            Chart chartControl = this.chartUI.ChartObj;

            // An empty array leaves the registry unchanged; a null array throws.
            if (formulaData.Length > 0)
            {
                // Parse formula info
                foreach (string item in formulaData)
                {
                    // Parse information
                    string[] info = item.Split('|');

                    // ParentSeries, FormulaSeries, FormulaName, Parameters
                    if (info.Length == 4)
                    {
                        // Calculate series index
                        int parentSeriesIndex = chartControl.Series.GetIndex(info[0]);
                        // Series are matched by name, so entries restore only after series with
                        // those names exist in the chart; an entry that does not split into
                        // exactly four fields is skipped without notice.
                        int formulaSeriesIndex = chartControl.Series.GetIndex(info[1]);

                        // If either series is not found - do not add this formula
                        if (parentSeriesIndex == -1 || formulaSeriesIndex == -1)
                            continue;

                        // AddFormulaInfo ignores a name already registered for the parent, so
                        // restoring the same data twice adds no duplicates.
                        this.AddFormulaInfo(
                            chartControl.Series[parentSeriesIndex],
                            chartControl.Series[formulaSeriesIndex],
                            info[2],
                            info[3]);
                    }
                }
            }
        }

        /// <summary>
        /// Get all raw formula data
        /// </summary>
        /// <returns>Array with formula data</returns>
        internal string[] GetFormulaData()
        {
            ArrayList formulaData = new ArrayList();

            // Entries are written without inspection, so they can name series that have since been
            // deleted; SetFormulaData skips such entries because their names are no longer found.
            foreach (DictionaryEntry entry in this.seriesTable)
            {
                foreach (FormulaInfo info in (ArrayList)entry.Value)
                {
                    // Example: parent "Sales", formula series "SalesAvg", name "movingaverage",
                    // parameters "5" give "Sales|SalesAvg|movingaverage|5". A '|' inside any part
                    // yields more than four fields, and SetFormulaData skips such an entry.
                    string item = String.Format("{0}|{1}|{2}|{3}",
                        info.ParentSeries.Name,
                        info.FormulaSeries.Name,
                        info.FormulaName,
                        info.Parameters);

                    formulaData.Add(item);
                }
            }

            // With no entries this returns an empty array, never null.
            return formulaData.ToArray(typeof(string)) as string[];
        }

        #endregion

    }
}
