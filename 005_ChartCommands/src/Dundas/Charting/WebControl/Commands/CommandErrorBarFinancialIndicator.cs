/*
 * For each target series, builds a companion error bar series and registers it in the series
 * formula registry. Any error bar this command built earlier for that series is removed first, so
 * the new one replaces it. The source series' data is passed to SaveSeriesData with a memory
 * stream before the change and to LoadSeriesData with the same stream afterwards.
 */
using System;
using ChartCommands;
using System.Collections;
using DCC = Dundas.Charting.WebControl;

namespace Dundas.Charting.WebControl.Commands
{
	internal class CommandErrorBarFinancialIndicator : CommandFinancialIndicators
	{
		internal CommandErrorBarFinancialIndicator() : base(ChartCommandType.ErrorBar)
		{
			this.BuildDisplayName();
		}
		
		#region ICommandExecutor Members

		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			CommandResult returnValue = new CommandResult();

			System.Collections.ArrayList list = this.CreateMergeContext( 
				cmd, selectedObject, parameters,ContextElementType.Series);

		
			// With no series in the merge context, the command falls back to all series in the
			// chart.
			if (list.Count == 0)
				list = this.GetChartElements(cmd, ContextElementType.Series, true);
			
			foreach ( ObjectInfo o in list )
			{
				SeriesFormulaRegistry seriesFormulaRegistry=cmd.ChartUI.SeriesFormulaRegistry;
				Chart myChart=cmd.ChartUI.ChartObj;
				Series series = o.HitSeries;
				
				if (series != null && this.CanApplyToSeries(series))
				{
					System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
					try
					{
						this.SaveSeriesData(seriesFormulaRegistry, series, memoryStream);
						if (seriesFormulaRegistry.IsPresentFormula(series,this.type.ToString()))
						{
							SeriesFormulaRegistry.FormulaInfo formulaInfo = seriesFormulaRegistry.GetFormulaInfo(series,this.type.ToString()); 
							if (formulaInfo != null)
							{
								myChart.Series.Remove(formulaInfo.FormulaSeries);
								seriesFormulaRegistry.DeleteFormulaInfo(series,this.type.ToString());	
							}
						}
						// The name comes from the source name and the command type, e.g. "Sales"
						// gives "Sales_ErrorBar".
						Series newSeries=new Series(series.Name+"_"+this.type.ToString());
						newSeries.ChartType = "ErrorBar";
						newSeries.ChartArea = series.ChartArea;

						// Non-empty parameters replace all custom attributes. Otherwise the
						// defaults use a standard error from the source's Y values, drawn in both
						// directions.
						if (parameters != null && parameters != String.Empty)
						{
							newSeries.CustomAttributes = parameters;
						}
						else
						{
							newSeries["ErrorBarSeries"] = series.Name+":Y";
							newSeries["ErrorBarType"] = "StandardError";
							newSeries["ErrorBarStyle"] = "Both";
						}
						newSeries.LegendText = String.Format("{0} ({1})", "Error Bar", (object)series.GetCaption());
						myChart.Series.Add(newSeries);
				
						// The stored string is the new series' attributes with ",formula=ErrorBar"
						// appended.
						seriesFormulaRegistry.AddFormulaInfo(series,newSeries,this.type.ToString(),newSeries.CustomAttributes+",formula=ErrorBar") ;
						this.LoadSeriesData(cmd.ChartUI.SeriesFormulaRegistry, series, memoryStream);
					}

					finally
					{
						if (memoryStream != null)
						{
							((IDisposable)memoryStream).Dispose();
						}
					}
				}
			}
			// The result is always a new default CommandResult.
			return returnValue;
		}
		#endregion
			
	}
}
