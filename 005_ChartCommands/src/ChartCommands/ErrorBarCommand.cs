/*
 * Rebuilds an error bar series for each chosen chart series. Targets come from the current
 * selection or, if none, from the chart's series list. For each series that CanApplyToSeries
 * accepts, any error bar series generated earlier is removed along with its stored match, and a
 * new one is created, added to the chart and recorded in the chart UI's series state. Settings of
 * the earlier generated series are serialized into a memory stream before it is removed and
 * replayed through LoadSeriesData after the new series is recorded.
 */
using System;
using System.IO;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using Dundas.Charting.WebControl;
using System.Security.Permissions;
using System.Data;
using System.Collections.Generic;

namespace ChartCommands
{
	/// <summary>
	/// Adds an error bar series to the selected chart series.
	/// </summary>
	class ErrorBarCommand : FinancialIndicatorGroupCommand
	{
		internal ErrorBarCommand()
			: base(ChartCommandType.ErrorBar)
		{
            // Recomputes the spaced display name from the ErrorBar type passed to the base
            // constructor.
            this.BuildDisplayName();
		}

		/// <summary>
		/// Unlike the base indicator command, this does not call base.Execute. It returns the
		/// freshly constructed result whatever happened to each series.
		/// </summary>
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			CommandResult cer = new CommandResult();
            ArrayList aL = CollectTargets(cmd, selectedObject, parameters, ContextElementType.Series);
			if (aL.Count == 0)
			{
				// With nothing targeted, fall back to the series elements the chart reports, so
				// the command still acts when no series is selected.
				aL = CollectElements(cmd, ContextElementType.Series, true);
			}

			foreach (ContextElement ce in aL)
			{
                ChartSeriesState seriesState = cmd.ChartUI.SeriesState;
                Chart chart = cmd.ChartUI.GetChart();
                Dundas.Charting.WebControl.Series series = ce.Element;
				if (series != null)
                {
				    // Series types rejected by CanApplyToSeries, including existing error bar
				    // series, are skipped without any message.
				    if (CanApplyToSeries(series))
				    {
                        // Save the old settings first
                        using (MemoryStream originalStream = new MemoryStream())
                        {
                            // Must run before the old generated series is removed, or there would
                            // be nothing left to capture.
                            SaveSeriesData(seriesState, series, originalStream);

                            // Only one generated error bar series per source series is kept, so
                            // the earlier one and its match are dropped before a new one is built.
                            if (seriesState.HasMatch(series, this.CommandType.ToString()))
                            {
                                CommandMatch oldRefSeries = seriesState.GetMatch(series, this.CommandType.ToString());
                                if (oldRefSeries != null)
                                {
                                    // Remove old generated series from the web chart
                                    chart.Series.Remove(oldRefSeries.GeneratedSeries);

                                    // Remove the serialized rule for formula series
                                    seriesState.RemoveMatch(series, this.CommandType.ToString());
                                }
                            }

                            // Name example: source series 'Sales' gives 'Sales_ErrorBar', the same
                            // name every time the command runs on that series.
                            Dundas.Charting.WebControl.Series errorSeries = new Dundas.Charting.WebControl.Series(series.Name + "_" + this.CommandType.ToString());
                            errorSeries.ChartType = "ErrorBar";
                            errorSeries.ChartArea = series.ChartArea;

                            // Set the parameters
                            // set the custom attrubutes
                            if (parameters != null && parameters != string.Empty)
                            {
                                // Non-empty parameters replace all custom attributes at once.
                                // Otherwise one attribute, keyed by a decoded string, gets the
                                // source series name, and ErrorBarType is set to
                                // StandardDeviation.
                                errorSeries.CustomAttributes = parameters;
                            }
                            else
                            {
                                errorSeries[StringDecoder.Decode("ᒮᓛᓛᓘᓛᒫᓊᓛᒼᓎᓛᓒᓎᓜ")] = series.Name;
                                errorSeries["ErrorBarType"] = "StandardDeviation";
                            }

                            // Example: a source whose legend name is 'Sales' gives 'ErrorBar of
                            // Sales'.
                            errorSeries.LegendText = String.Format("{0} of {1}", "ErrorBar", series.GetLegendName());
                            
                            // Add the series to the chart
                            chart.Series.Add(errorSeries);

                            // Store the rule for the error bar series
                            seriesState.AddMatch(series, errorSeries, this.CommandType.ToString(), errorSeries.CustomAttributes + StringDecoder.Decode("ᒕᓏᓘᓛᓖᓞᓕᓊᒦᒮᓛᓛᓘᓛᒫᓊᓛ"));
                            
                            // Restore the saved settings
                            LoadSeriesData(seriesState, series, originalStream);
                        }
                    }
                }
            }

			// The result carries no per-series outcome.
			return cer;
		}
	}
}
