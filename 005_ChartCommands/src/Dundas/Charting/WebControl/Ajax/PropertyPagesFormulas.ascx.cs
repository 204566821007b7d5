/*
 * Drives the Formulas property page, which replaces the financial formula series attached to the
 * selected chart series with one chosen from a fixed set. InitPage stores the chart and the
 * selection context. OnPreRender and ApplyChanges each start by calling LocateSeriesAndFormula,
 * which resolves the parent series, its formula series and the registry entry into shared fields.
 * OnPreRender builds one radio-button row per enabled command and fills the editors and legend
 * controls from the stored formula parameters. On postback ApplyChanges removes the old formula
 * series, builds a parameter string from the posted editors, runs the chosen command on the parent
 * series and sets the new series' legend text.
 */
namespace Dundas.Charting.WebControl.Ajax
{
    using System;
    using System.Drawing;
    using System.Web;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using Dundas.Charting.WebControl.Commands;
    using Dundas.Charting.WebControl;

    using Dundas.Charting.WebControl;
    using ChartCommands;
    using Label = System.Web.UI.WebControls.Label;

    /// <summary>
    /// Summary description for FormulasPage.
    /// </summary>
	internal class PropertyPagesFormulasClassControl : PropertyPagesFormulasClass
	{
        /// <summary>
        /// Order matters here: OnPreRender lists the rows in this order, and LocateSeriesAndFormula
        /// takes the first command in this order that has a registered formula for the series.
        /// </summary>
        internal static ChartCommandType[] SupportedCommands = {
			ChartCommandType.MovingAverage, 
            ChartCommandType.ExponentialMovingAverage,
            ChartCommandType.TriangularMovingAverage,	
            ChartCommandType.WeightedMovingAverage,	
            ChartCommandType.TypicalPrice,	
            ChartCommandType.MedianPrice,	
            ChartCommandType.WeightedClose,	
            ChartCommandType.Envelopes,	
            ChartCommandType.BollingerBands,	
            ChartCommandType.Forecasting
		};

        /// <summary>
        /// Chart and selection context, captured once in InitPage and read by every later step.
        /// </summary>
        Chart chart;
        IEnumerable context;
        /// <summary>
        /// Parent series and its formula series; LocateSeriesAndFormula resets and re-resolves both
        /// before each render and each apply.
        /// </summary>
        Series series;
        Series seriesFormula;
        /// <summary>
        /// Registry entry of the first supported formula found for series, or null; OnPreRender
        /// reads its FormulaName to choose the editors and the radio button to fill.
        /// </summary>
        SeriesFormulaRegistry.FormulaInfo formulaInfo;

        #region Overriden methods and properties

        /// <summary>
        /// Displays or hides the page
        /// </summary>
        /// <returns>True to display the page, false - otherwise</returns>
		internal override bool IsVisible()
		{
            // Only the first Series in the context decides: the page is hidden when that series is
            // the ErrorBar formula series of its parent and shown otherwise. A context with no
            // Series hides the page.
            foreach (object obj in context)
            {
                if (obj is Series)
                {
                    Series series = chart.UI.SeriesFormulaRegistry.GetParentSeries((Series)obj);
                    if (series != null)
                    {
                        SeriesFormulaRegistry.FormulaInfo formulaInfo = chart.UI.SeriesFormulaRegistry.GetFormulaInfo(series, ChartCommandType.ErrorBar);
                        if (formulaInfo != null && formulaInfo.FormulaSeries == (Series)obj)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
		}

        /// <summary>
        /// Apply changes
        /// </summary>
        internal override void ApplyChanges()
        {
            base.ApplyChanges();

            series = null;
            seriesFormula = null;
            LocateSeriesAndFormula(context);

            if (series != null)
            {
                // The existing formula series is removed first, so applying always replaces it,
                // and choosing None only deletes it.
                if (seriesFormula != null)
                {
                    int index = chart.Series.GetIndex(seriesFormula.Name);
                    if (index >= 0)
                    {
                        chart.Series.RemoveAt(index);
                    }
                }

                // The value of the selected radio button: a command name set by GetFormulaRow, or
                // None for no formula.
                string formula = GetRequestValue("Formula");
                if (formula != "None")
                {
                    ChartCommandType commandType = (ChartCommandType)Enum.Parse(typeof(ChartCommandType), formula, true);
                    Command command = chart.UI.Commands.FindCommand(commandType);

                    string parameters = string.Empty;
                    // The price formulas in this list take no period; every other formula starts
                    // with the period value.
                    if ("TypicalPrice,MedianPrice,WeightedClose".IndexOf(formula) == -1)
                    {
                        parameters += GetRequestDouble("PeriodValue") + "\\,";
                    }
                    // Forecasting puts its polynomial degree before the period, while Envelopes
                    // and BollingerBands append their second value after it. For example,
                    // Forecasting with period 10 and degree 2 turns 10\, into 2\,10\,, which the
                    // trim below reduces to 2\,10.
                    if (formula == "Forecasting")
                    {
                        parameters = GetRequestDouble("PolynomValue") + "\\," + parameters;
                    }
                    else if (formula == "Envelopes")
                    {
                        parameters += GetRequestDouble("PercentMAValue") + "\\,";
                    }
                    else if (formula == "BollingerBands")
                    {
                        parameters += GetRequestDouble("NumberDSValue") + "\\,";
                    }
                    // Strips the trailing separator. For TypicalPrice, MedianPrice and
                    // WeightedClose the string stays empty.
                    parameters = parameters.TrimEnd(new char[] {',', '\\'});

                    // The command creates the formula series and registers it against series,
                    // which is why the new series is looked up from the registry below.
                    command.Execute(series, "cmdParameters=" + parameters);

                    // Get just created formula series
                    SeriesFormulaRegistry.FormulaInfo info = chart.UI.SeriesFormulaRegistry.GetFormulaInfo(series, command.CommandType);
                    if (info != null)
                    {
                        seriesFormula = info.FormulaSeries;
                    }

                    // Legend text
                    string legendText = GetRequestValue("LegendText");
                    // A non-empty text shows the formula in the legend under that text; an empty
                    // one hides it from the legend.
                    if (legendText.Length > 0)
                    {
                        seriesFormula.ShowInLegend = true;
                        seriesFormula.LegendText = legendText;
                    }
                    else
                    {
                        seriesFormula.ShowInLegend = false;
                        seriesFormula.LegendText = string.Empty;
                    }
                }
            }
        }
		#endregion

        #region FormsPage members

        /// <summary>
        /// Call when the user control is initilized with the parent control
        /// </summary>
        /// <param name="control">Parent chart control</param>
        internal override void InitPage(PropertyPagesClassControl control)
        {
            base.InitPage(control);

            // Set caption text
            this.captionText = "Formulas";

            // Set image URL
            Command command = Chart.UI.Commands.FindCommand(ChartCommandType.Forecasting);
            // The page caption icon comes from the Forecasting command; when there is no such
            // command the icon URL is left unset.
            if (command != null)
            {
                imageUrl = ChartHttpHandler.GetChartCommandImageUrl(command);
            }

            // Captures chart and context for the other methods, which read only these fields.
            chart = this.Chart;
            context = ChartContext;
            series = null;
            seriesFormula = null;
        }
        #endregion

        #region Page Life Cycle

        /// <summary>
        /// OnPreRender event handler
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            series = null;
            seriesFormula = null;

            // The numeric editors are bound to the chart before any value is assigned to them
            // below.
            Period.Chart = Polynom.Chart = PercentMA.Chart = NumberDS.Chart = this.Chart;

            LocateSeriesAndFormula(context);

            // Add formulas to the formula table
            FormulaTable.CellSpacing = 3;
            CommandCollection cmds = Chart.UI.Commands; 
            foreach (ChartCommandType cmd in SupportedCommands)
            {
                // Only commands enabled for the parent series get a row, so the table can have
                // fewer rows than SupportedCommands.
                Command command = cmds.FindCommand(cmd);
                if (command.IsEnabled(series))
                {
                    FormulaTable.Rows.Add(GetFormulaRow(
                        ChartHttpHandler.GetChartCommandImageUrl(command),
                        command.Name,
                        command.Text,
                        CommandFinancialIndicators.GetDescriptionKey(command.CommandType)));
                }
            }

            // Set elements registry with period edit box
            FormulaTable.Attributes["editors"] = Period.ClientID + "Value," + Polynom.ClientID + "Value," + PercentMA.ClientID + "Value," + NumberDS.ClientID + "Value";
            LegendTextAutomatic.Attributes["onclick"] = "Dundas_PP.processFmlsCheck(this,'" + FormulaTable.ClientID + "','" + LegendText.ClientID + "');";

            // Packs the series name and the legend control IDs into one attribute for the
            // client-side formula script.
            FormulaTable.Attributes["series"] = series.Name + "," + LegendTextAutomatic.ClientID + "," + LegendText.ClientID;
            
            // Attach click event to "None" formula
            FormulaNone.Attributes["onclick"] = "Dundas_PP.processFmls(this);";

            // Clear values
            Period.Enabled = Polynom.Enabled = PercentMA.Enabled = NumberDS.Enabled = false;
            
            // All editors were just disabled. The parse below enables only those that receive a
            // stored value, and a parse failure leaves them all disabled.
            if (seriesFormula != null)
            {
                // Parameters
                string parameters = chart.UI.SeriesFormulaRegistry.GetFormulaParams(seriesFormula);
                if (parameters.Length > 0)
                {
                    try
                    {
                        StringDictionary dict = CommandExecutor.ParseParams(parameters);
                        if (dict.ContainsKey("params"))
                        {
                            string[] prms = dict["params"].Split(',');
                            // Forecasting stores the degree before the period, so its first two
                            // values are swapped to match the editors.
                            if (prms.Length > 1 && formulaInfo.FormulaName == ChartCommandType.Forecasting.ToString().ToLower())
                            {
                                Array.Reverse(prms, 0, 2);
                            }
                            if (prms.Length > 0)
                            {
                                // After Forecasting's pair is swapped, the first value is the
                                // period for every formula.
                                Period.Value = double.Parse(prms[0]);
                                Period.Enabled = true;
                            }
                            if (prms.Length > 1)
                            {
                                // The second value goes to the single editor that matches the
                                // formula. For example, params 20,2 on an Envelopes formula give
                                // Period 20 and PercentMA 2.
                                double val = double.Parse(prms[1]);
                                if (formulaInfo.FormulaName == ChartCommandType.Forecasting.ToString().ToLower())
                                {
                                    Polynom.Value = val;
                                    Polynom.Enabled = true;
                                }
                                else if (formulaInfo.FormulaName == ChartCommandType.Envelopes.ToString().ToLower())
                                {
                                    PercentMA.Value = val;
                                    PercentMA.Enabled = true;
                                }
                                else if (formulaInfo.FormulaName == ChartCommandType.BollingerBands.ToString().ToLower())
                                {
                                    NumberDS.Value = val;
                                    NumberDS.Enabled = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Radio IDs follow the Formula-plus-command-name pattern set in GetFormulaRow; if
                // no control matches, no formula row is checked.
                HtmlInputRadioButton rb = (FormulaTable.FindControl("Formula" + formulaInfo.FormulaName) as HtmlInputRadioButton);
                if (rb != null)
                {
                    rb.Checked = true;
                }

                // Legend text
                ChartCommandType commandType = (ChartCommandType)Enum.Parse(typeof(ChartCommandType), formulaInfo.FormulaName, true);
                // If the formula still carries the automatic text (the description key plus the
                // parent name in parentheses), the automatic box is ticked and the text box
                // locked. Any other text counts as custom.
                string legendText = CommandFinancialIndicators.GetDescriptionKey(commandType) + " (" + series.Name + ")";
                if (seriesFormula.LegendText == legendText)
                {
                    LegendText.Text = legendText;
                    LegendTextAutomatic.Checked = true;
                    LegendText.Enabled = false;
                }
                else
                {
                    LegendText.Text = seriesFormula.LegendText;
                    LegendText.Enabled = true;
                    LegendTextAutomatic.Checked = false;
                }
            }
            else
            {
                // Default value
                int defPeriodValue = 1;
                if (series != null)
                {
                    // Integer division takes a tenth of the point count and rounds it down to a
                    // multiple of 5. For example, 237 points give 23, then 4, then 20. 40 points
                    // give 0, which is raised to 1 below, and results above 1000 are capped.
                    defPeriodValue = series.Points.Count / 10 / 5 * 5;
                }

                if (defPeriodValue < 1)
                {
                    defPeriodValue = 1;
                }
                else if (defPeriodValue > 1000)
                {
                    defPeriodValue = 1000;
                }

                Period.Value = defPeriodValue;
                // With no formula, the None option is selected and the legend text is left
                // automatic.
                FormulaNone.Checked = true;
                LegendTextAutomatic.Checked = true;
                LegendText.Enabled = false;
            }
        }

        /// <summary>
        /// The first Series in the context decides the selection: a formula series selects itself
        /// and its parent, while a plain series selects only itself.
        /// </summary>
        private void LocateSeriesAndFormula(IEnumerable context)
        {
            series = null;
            seriesFormula = null;

            foreach (object obj in context)
            {
                if (obj is Series)
                {
                    Series parentSeries = chart.UI.SeriesFormulaRegistry.GetParentSeries((Series)obj);
                    if (parentSeries != null)
                    {
                        seriesFormula = (Series)obj;
                        series = parentSeries;
                    }
                    else
                    {
                        series = (Series)obj;
                    }
                    break;
                }
            }

            // The registry is then searched in SupportedCommands order. The first formula found
            // replaces seriesFormula and sets formulaInfo; if none is found, formulaInfo ends
            // null.
            for (int i = 0; i < SupportedCommands.Length; i++)
            {
                formulaInfo = chart.UI.SeriesFormulaRegistry.GetFormulaInfo(series, SupportedCommands[i]);
                if (formulaInfo != null)
                {
                    seriesFormula = formulaInfo.FormulaSeries;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a three-cell row holding an icon, a radio button and a label. The radios share
        /// the name Formula, so they form one group whose value is the command name that
        /// ApplyChanges reads.
        /// </summary>
        private HtmlTableRow GetFormulaRow(string imageUrl, string name, string labelText, string shortText)
        {
            HtmlTableRow row = new HtmlTableRow();

            // Icon
            HtmlTableCell cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.VAlign = "middle";
            cell.Style["width"] = "18px";
            HtmlImage image = new HtmlImage();
            image.Src = imageUrl;
            image.Alt = string.Empty;
            cell.Controls.Add(image);

            // Radiobutton
            cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.VAlign = "middle";
            cell.Style["width"] = "16px";
            HtmlInputRadioButton rb = new HtmlInputRadioButton();
            rb.Name = "Formula";
            rb.Value = name;
            // OnPreRender finds this ID to restore the selection, and the legendText attribute
            // passes the description key to the client script.
            rb.ID = "Formula" + name;
            rb.Style["width"] = "14px";
            rb.Style["height"] = "14px";
            rb.Attributes["onclick"] = "Dundas_PP.processFmls(this);";
            rb.Attributes["legendText"] = shortText;
            cell.Controls.Add(rb);

            // Label
            cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.VAlign = "middle";
            cell.Align = "left";
            cell.Style["padding-left"] = "4px";
            Label label = new Label();
            label.Text = labelText;
            label.ID = "lbFormula" + name;
            // The label renders as a label for the radio, so clicking the text selects that
            // formula.
            label.AssociatedControlID = rb.ID;
            cell.Controls.Add(label);

            return row;
        }
        #endregion
    }

}
