using System;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;
using System.Web;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Dundas.Charting.WebControl;

namespace Dundas.Charting.WebControl.Ajax
{
	#region PropertyPagesErrorBarClassControl class

	/// <summary>
	/// Controls data classes for the "Error bar Dialog" page.
	/// </summary>
	internal class PropertyPagesErrorBarClassControl : PropertyPagesErrorBarClass
	{
		private Chart		chart = null;

		private IEnumerable	context = null;
		private Series		series = null;
		private Series		seriesFormula = null;

		/// <summary>
		/// Is this control visible for the current context.
		/// </summary>
		/// <returns>True if this control is visible.</returns>
		internal override bool IsVisible()
		{
			this.chart = Chart;
			this.context = this.ChartContext;

			// Check if one of the context series is an error bar series
			foreach(object obj in this.ChartContext)
			{
				if(obj is Series)
				{
					// A series with a parent is a formula output series.
					Series parSeries = this.chart.UI.SeriesFormulaRegistry.GetParentSeries((Series)obj);
					if(parSeries != null)
					{
						for(int i = 0; i < PropertyPagesFormulasClassControl.SupportedCommands.Length; i++)
						{
							SeriesFormulaRegistry.FormulaInfo info = this.chart.UI.SeriesFormulaRegistry.GetFormulaInfo(parSeries, PropertyPagesFormulasClassControl.SupportedCommands[i]);
							// A series produced by one of the formulas page's commands is left to
							// that page, so this page is hidden.
							if(info != null && info.FormulaSeries == (Series)obj)
							{
								return false;
							}
						}
					}
					// Only the first series in the context decides. With no series in the context,
					// the page is hidden.
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Apply changes from the web page to the chart.
		/// </summary>
		internal override void ApplyChanges()
		{
			base.ApplyChanges ();		

			this.chart = Chart;
			this.context = this.ChartContext;
			this.series = null;
			this.seriesFormula = null;
			
			// Locate series/formula in context
			LocateSeriesAndFormula(this.context);

			// Series is found successfully
			if(series != null)
			{
				// Remove series formula
				if(seriesFormula != null)
				{
					// The old error-bar series is removed before a new one is created, so applying
					// again never leaves two. Choosing "None" therefore only removes it.
					int seriesIndex = this.chart.Series.GetIndex(seriesFormula.Name);
					if(seriesIndex >= 0)
					{
						this.chart.Series.RemoveAt(seriesIndex);
					}
				}
				
				// Create formula
				string errorType = this.GetRequestValue("ErrorBarType");
                if (errorType != "None")
				{
					// Find command
					Command command = chart.UI.Commands.FindCommand(ChartCommandType.ErrorBar);
					if(command != null)
					{

						// Formating params
						string formatingParams = string.Empty;

                        string str = errorType;
                        // "Upper" and "Lower" become "UpperError" and "LowerError", the attribute
                        // values that OnPreRender reads back. "Both" is passed through unchanged.
                        if ("Upper,Lower".IndexOf(str) != -1)
                            str += "Error";
						
						formatingParams += "ErrorBarStyle=" + str;

						// Calculation params
						string calcParams = "";
						string errorCalcType = this.GetRequestValue("ErrorCalcType");
						if(errorCalcType == "Standard")
						{								
							calcParams = "StandardError(";
							// Standard error and deviation values are truncated to whole numbers:
							// 2.7 becomes "StandardError(2)". Percentage and fixed values keep
							// their fraction.
							calcParams += ((int)this.GetRequestDouble("StandardCalcValue")).ToString(System.Globalization.CultureInfo.InvariantCulture);
							calcParams += ")";
						}
						else if(errorCalcType == "Deviation")
						{
							calcParams = "StandardDeviation(";
							calcParams += ((int)this.GetRequestDouble("DeviationCalcValue")).ToString(System.Globalization.CultureInfo.InvariantCulture);
							calcParams += ")";
						}
						else if(errorCalcType == "Percentage")
						{
							calcParams = "Percentage(";
							// Invariant culture is used so that SetErrorCalcParam can parse the
							// number back regardless of the server culture.
							calcParams += this.GetRequestDouble("PercentageCalcValue").ToString(System.Globalization.CultureInfo.InvariantCulture);
							calcParams += ")";
						}
						else if(errorCalcType == "Fixed")
						{
							calcParams = "FixedValue(";
							calcParams += this.GetRequestDouble("FixedCalcValue").ToString(System.Globalization.CultureInfo.InvariantCulture);
							calcParams += ")";
						}
						// The full string looks like "ErrorBarStyle=UpperError,
						// ErrorBarType=Percentage(12.5), ErrorBarSeries=Series1".
						formatingParams += ", ErrorBarType=" + calcParams;

						// Series name
						formatingParams += ", ErrorBarSeries=" + series.Name;
						
						command.Execute(series, formatingParams);

						// Save formula parent
						SeriesFormulaRegistry.FormulaInfo info = this.chart.UI.SeriesFormulaRegistry.GetFormulaInfo(series, command.CommandType);
						if(info != null)
						{
							// Records the new output series so that later reads see it rather than
							// the removed one.
							this.seriesFormula = info.FormulaSeries;
						}
					}
				}
			}
		}

		/// <summary>
		/// Init the specific Propperty page
		/// </summary>
		/// <param name="control">Property page control.</param>
		internal override void InitPage(PropertyPagesClassControl control)
		{
			base.InitPage (control);

			// Set caption text
			this.captionText = "Error Bars";

			Command cmd = this.Chart.UI.Commands.FindCommand(ChartCommandType.ErrorBar);
			if(cmd != null)
			{
				this.imageUrl = ChartHttpHandler.GetChartCommandImageUrl(cmd);
			}
		}

		/// <summary>
		/// This method return reference to the series and formula object
		/// selected insede context.
		/// </summary>
		/// <param name="context">Dialog context.</param>
		private void LocateSeriesAndFormula(IEnumerable context)
		{
			this.series = null;
			this.seriesFormula = null;
			
			// Locate series/formula in context
			foreach(object obj in context)
			{
				if(obj is Series)
				{
					Series parSeries = this.chart.UI.SeriesFormulaRegistry.GetParentSeries((Series)obj);
					if(parSeries != null)
					{
						// When a formula series is selected, its parent is the series being
						// edited.
						this.seriesFormula = (Series)obj;
						this.series = parSeries;
					}
					else
					{
						this.series = (Series)obj;
					}
					break;
				}
			}

			// Check if series contains formula
			SeriesFormulaRegistry.FormulaInfo info = this.chart.UI.SeriesFormulaRegistry.GetFormulaInfo
				(this.series, ChartCommandType.ErrorBar);
			if(info != null)
			{
				// An error-bar formula registered on the parent takes precedence over the series
				// picked from the context.
				this.seriesFormula = info.FormulaSeries;
			}
		}

		/// <summary>
		/// OnPreRender event handler. Allows initializaion.
		/// </summary>
		/// <param name="e">Event's arguments.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);

			// Set source for image buttons
			this.ImageBarBoth.Src = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::ErrorBarBoth.gif", this.Chart);
			this.ImageBarLower.Src = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::ErrorBarLower.gif", this.Chart);
			this.ImageBarNone.Src = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::ErrorBarNone.gif", this.Chart);
			this.ImageBarUpper.Src = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::ErrorBarUpper.gif", this.Chart);

			// Locate series/formula in context
            this.chart = Chart;
			// Located again because ApplyChanges may have replaced the formula series during this
			// request.
			this.context = this.ChartContext;
			this.series = null;
			this.seriesFormula = null;
			LocateSeriesAndFormula(this.context);

			// Get formula attributes
			if(this.seriesFormula != null)
			{
				// Set error bar style
				string attrValue = this.seriesFormula["ErrorBarStyle"];
				if(attrValue != null)
				{
					// Comparisons ignore case, matching the values written by ApplyChanges.
					if(string.Compare(attrValue, "Both", true) == 0)
					{
						this.ErrorBoth.Checked = true;
					}
					else if(string.Compare(attrValue,"UpperError", true) == 0)
					{
						this.ErrorUpper.Checked = true;
					}
					else if(string.Compare(attrValue,"LowerError", true) == 0)
					{
						this.ErrorLower.Checked = true;
					}
				}

				// Set error bar calculation type
				attrValue = this.seriesFormula["ErrorBarType"];
				if(attrValue != null)
				{
					// A value that fails to parse leaves its radio checked but keeps the editor's
					// current number.
					try
					{
						attrValue = attrValue.ToLower();
						if(attrValue.StartsWith("standarderror"))
						{
							this.StandardError.Checked = true;
							SetErrorCalcParam(this.StandardCalc, attrValue);
						}
						else if(attrValue.StartsWith("standarddeviation"))
						{
							this.DeviationError.Checked = true;
							SetErrorCalcParam(this.DeviationCalc, attrValue);
						}
						else if(attrValue.StartsWith("percentage"))
						{
							this.PercentageError.Checked = true;
							SetErrorCalcParam(this.PercentageCalc, attrValue);
						}
						else if(attrValue.StartsWith("fixedvalue"))
						{
							this.FixedError.Checked = true;
							SetErrorCalcParam(this.FixedCalc, attrValue);
						}
					}
					catch
					{
					}
				}
			}
			
			// Set chart radio buttons manually when first loading
			this.ErrorNone.Checked = !this.ErrorLower.Checked && !this.ErrorUpper.Checked && !this.ErrorBoth.Checked;
			// With nothing matched, the page falls back to "None" for style and "Standard" for
			// calculation.
			this.StandardError.Checked = !this.DeviationError.Checked && !this.PercentageError.Checked && !this.FixedError.Checked;
			this.StandardCalc.Enabled = this.StandardError.Checked;
			this.DeviationCalc.Enabled = this.DeviationError.Checked;
			this.PercentageCalc.Enabled = this.PercentageError.Checked;
			this.FixedCalc.Enabled = this.FixedError.Checked;

			// Set chart reference
			this.StandardCalc.Chart = this.chart;
			this.DeviationCalc.Chart = this.chart;
			this.PercentageCalc.Chart = this.chart;
			this.FixedCalc.Chart = this.chart;
		}
	
		/// <summary>
		/// Sets error calculation parameter value.
		/// </summary>
		/// <param name="control">Numeric editor.</param>
		/// <param name="attrValue">Attribute value.</param>
		private void SetErrorCalcParam(DundasNumericEditor control, string attrValue)
		{
			int leftBracket = attrValue.IndexOf('(');
			// Requires a name before the bracket. With no bracket, the editor value is left
			// unchanged. For example, "percentage(12.5)" gives 12.5.
			if(leftBracket > 0)
			{
				string valStr = attrValue.Substring(leftBracket + 1);
				valStr = valStr.TrimEnd(' ', ')');
				control.Value = double.Parse(valStr, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
	#endregion
}
