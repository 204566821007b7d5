/*
 * Builds and applies a web property page for choosing one moving-average-style indicator for a
 * chart series. InitPage caches the chart and context items. FindSeries turns those items into the
 * target series, any existing indicator series and the command match, and stores them in shared
 * fields that IsVisible, ApplyChanges and OnPreRender read. OnPreRender renders one radio row per
 * enabled command and loads the editors from the existing indicator's stored parameters.
 * ApplyChanges removes that indicator and runs the posted command with parameters built from the
 * editors. InitPage must run first, because the other members read the cached chart and items.
 */
namespace ChartCommands
{
	using System;
	using System.Data;
	using System.Collections;

	using Dundas.Charting.WebControl;
    using Dundas.Charting.WebControl.Ajax;
    using System.Web.UI.HtmlControls;
    using System.Collections.Specialized;
    using System.Web.Configuration;

	internal class MovingAveragePropertyPage : PropertyPageControls
	{
        private Chart chart;
        /// <summary>
        /// Context items cached by InitPage; only the first Series among them decides the page's
        /// target in IsVisible and FindSeries.
        /// </summary>
        private System.Collections.IEnumerable contextItems;
        /// <summary>
        /// Series the indicator is applied to: either the selected series itself or, when the
        /// selected series resolves to a master series, that master.
        /// </summary>
        private Series series;
        /// <summary>
        /// Indicator series attached to the target; null when FindSeries finds none.
        /// </summary>
        private Series indicatorSeries;
        /// <summary>
        /// Match for the first listed command that has one; null when no listed command matches,
        /// because each step of the FindSeries loop overwrites it.
        /// </summary>
        private ChartSeriesState.CommandMatch commandMatch;

        /// <summary>
        /// Checks if control page form is visible
        /// </summary>
        internal override bool IsVisible()
        {
            // Only the first Series item is examined; later items are ignored because every branch
            // below returns.
            foreach (object serviceObject in this.contextItems)
            {
                if (serviceObject is Series)
                {

                    // A non-null result marks the item as a series derived from another one.
                    Series		masterSeries = this.chart.UI.cer.cou((Series)serviceObject);

                    if (masterSeries != null)
                    {
                        ChartSeriesState.CommandMatch		match = this.chart.UI.cer.a(masterSeries, ChartCommandType.ErrorBar);
                        // Hides the page when the item is the series that the master's error-bar
                        // command produced, so error-bar series get no moving-average page.
                        if (match != null && (object)match.b == (object)(Series)serviceObject)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            // No Series among the items means the page is hidden.
            return false;

        }

        /// <summary>
        /// Applies changes to the control
        /// </summary>
        internal override void ApplyChanges()
        {
            base.ApplyChanges();

            this.series = null;
            this.indicatorSeries = null;

            // Recomputes the target series, the existing indicator and the match from the cached
            // context items.
            this.FindSeries(this.contextItems);

            if (this.series != null)
            {
                // remove existing indicator series
                if (this.indicatorSeries != null && this.commandMatch != null)
                {
                    // The lookup is by name, so a name that is no longer in the collection gives
                    // -1 and nothing is removed.
                    int		seriesIndex = this.chart.Series.GetIndex(this.indicatorSeries.Name);
                    if (seriesIndex >= 0)
                    {
                        this.chart.Series.RemoveAt(seriesIndex);
                    }
                }

                // Posted value of the radio group built by CreateCommandRow, which carries the
                // chosen command's name.
                string commandName = base.GetRequestValue(StringDecoder.Decode("ᒯᓘᓛᓖᓞᓕᓊ"));
                // A fixed sentinel choice means no indicator: the old one has already been removed
                // and nothing new is added.
                if (commandName != StringDecoder.Decode("ᒷᓘᓗᓎ"))
                {
                    // Case-insensitive parse of the command name; Enum.Parse throws for a name
                    // that is not a ChartCommandType member.
                    ChartCommandType commandType = (ChartCommandType)Enum.Parse(typeof(ChartCommandType), commandName, true);
                    Command command = this.chart.UI.Commands.FindCommand(commandType);
                    string parameters = string.Empty;

                    // Commands whose name occurs in this fixed list string take no period; every
                    // other command starts with the period editor's value followed by a separator.
                    if (StringDecoder.Decode("ᒽᓢᓙᓒᓌᓊᓕᒹᓛᓒᓌᓎᒕᒶᓎᓍᓒᓊᓗᒹᓛᓒᓌᓎᒕᓀᓎᓒᓐᓑᓝᓎᓍᒬᓕᓘᓜᓎ").IndexOf(commandName) == -1)
                    {
                        parameters += this.GetDoubleValue(StringDecoder.Decode("ᒹᓎᓛᓒᓘᓍᒿᓊᓕᓞᓎ")) + StringDecoder.Decode("ᓅᒕ");
                    }

                    if (commandName == StringDecoder.Decode("ᒯᓘᓛᓎᓌᓊᓜᓝᓒᓗᓐ"))
                    {
                        // For this command a second editor's value goes in front of the period, so
                        // the stored order differs from the editors' order; OnPreRender swaps the
                        // first two values back.
                        parameters = this.GetDoubleValue(StringDecoder.Decode("ᒹᓘᓕᓢᓗᓘᓖᒿᓊᓕᓞᓎ")) + StringDecoder.Decode("ᓅᒕ") + parameters;
                    }

                    else if (commandName == StringDecoder.Decode("ᒮᓗᓟᓎᓕᓘᓙᓎᓜ"))
                    {
                        // This branch and the next append one more editor value after the period,
                        // so the text holds two values, for example period 20 and then 2.
                        parameters += this.GetDoubleValue(StringDecoder.Decode("ᒹᓎᓛᓌᓎᓗᓝᒶᒪᒿᓊᓕᓞᓎ")) + StringDecoder.Decode("ᓅᒕ");
                    }

                    else if (commandName == StringDecoder.Decode("ᒫᓘᓕᓕᓒᓗᓐᓎᓛᒫᓊᓗᓍᓜ"))
                    {
                        parameters += this.GetDoubleValue(StringDecoder.Decode("ᒷᓞᓖᓋᓎᓛᒭᒼᒿᓊᓕᓞᓎ")) + StringDecoder.Decode("ᓅᒕ");
                    }

                    // Adds command to the chart
                    parameters = parameters.TrimEnd(',', '\\');
                    // Runs the command on the target series with a fixed prefix before the joined
                    // values; the new indicator is then found through the match lookup below.
                    command.Execute(this.series, StringDecoder.Decode("ᒹᓊᓛᓊᓖᓜᒦ") + parameters);

                    // Get newly created indicator series
                    ChartSeriesState.CommandMatch		match = this.chart.UI.cer.a(this.series, command.CommandType);
                    // When a match exists, its series becomes the indicator whose legend settings
                    // are set next.
                    if (match != null)
                    {
                        this.indicatorSeries = match.b;
                    }

                    string		legendText = base.GetRequestValue(StringDecoder.Decode("ᒵᓎᓐᓎᓗᓍᒽᓎᓡᓝ"));
                    // Non-empty legend text shows the indicator in the legend with that text;
                    // empty text hides it and clears the text.
                    if (legendText.Length > 0)
                    {
                        this.indicatorSeries.ShowInLegend = true;
                        this.indicatorSeries.LegendText = legendText;
                    }
                    else
                    {
                        this.indicatorSeries.ShowInLegend = false;
                        this.indicatorSeries.LegendText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes control
        /// </summary>
        /// <param name="control"></param>
        internal override void InitPage(PropertyPagesClassControl control)
        {
            base.InitPage(control);

            // Stores page caption
            this.CaptionValue = StringDecoder.Decode("ᒯᓘᓛᓖᓞᓕᓊᓜ");

            // Set resource for the help link
            Command		forecastingCommand = this.Chart.UI.Commands.FindCommand(ChartCommandType.Forecasting);
            // The help image comes from the forecasting command and stays unset when the chart has
            // no such command.
            if (forecastingCommand != null)
            {
                this.ImageUrl = ChartHttpHandler.a(forecastingCommand);
            }

            // Cached for IsVisible, ApplyChanges and FindSeries, which read these fields instead
            // of the properties.
            this.chart = this.Chart;
            this.contextItems = this.ChartContextItems;
            this.series = null;
            this.indicatorSeries = null;
        }

        /// <summary>
        /// Called before page is drawn
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Init
            this.series = null;
            // The target and the indicator are recomputed by FindSeries on every render.
            this.indicatorSeries = null;

            // Parameter boxes
            this.PeriodEditor.Chart = this.FactorEditor.Chart =
                this.MultiplierEditor.Chart = this.DeviationEditor.Chart = this.Chart;

            // Find the indicator series 
            this.FindSeries(this.contextItems);

            // Rows are added in MovingAverageCommands order, and only for commands that IsEnabled
            // reports as enabled for the target series.
            this.CommandTable.CellSpacing = 3;
            CommandCollection	commands = this.Chart.UI.Commands;
            Command				command;
            foreach (ChartCommandType commandType in MovingAveragePropertyPage.MovingAverageCommands)
            {
                command = commands.FindCommand(commandType);
                if (command.IsEnabled(this.series))
                {
                    this.CommandTable.Rows.Add(CreateCommandRow(ChartHttpHandler.a(command), command.Name, command.Text, FinancialIndicatorGroupCommand.GetDescriptionKey(command.CommandType)));
                }
            }

            // Register parameter editors
            this.CommandTable.Attributes[StringDecoder.Decode("ᓎᓍᓒᓝᓘᓛᓜ")] =
                this.PeriodEditor.ClientID + StringDecoder.Decode("ᒿᓊᓕᓞᓎᒕ") +
                this.FactorEditor.ClientID + StringDecoder.Decode("ᒿᓊᓕᓞᓎᒕ") +
                this.MultiplierEditor.ClientID + StringDecoder.Decode("ᒿᓊᓕᓞᓎᒕ") +
                this.DeviationEditor.ClientID + StringDecoder.Decode("ᒿᓊᓕᓞᓎ");

            // Register events for the listed
            this.LegendCheckBox.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] =
                StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓙᓛᓘᓌᓎᓜᓜᒯᓖᓕᓜᒬᓑᓎᓌᓔᒑᓝᓑᓒᓜᒕᒐ") +
                this.CommandTable.ClientID + StringDecoder.Decode("ᒐᒕᒐ") + this.LegendTextBox.ClientID + StringDecoder.Decode("ᒐᒒᒤ");

            // Passes the series name and both legend control IDs as one attribute value joined
            // with a fixed separator.
            this.CommandTable.Attributes[StringDecoder.Decode("ᓜᓎᓛᓒᓎᓜ")] =
                this.series.Name + StringDecoder.Decode("ᒕ") + this.LegendCheckBox.ClientID + StringDecoder.Decode("ᒕ") + this.LegendTextBox.ClientID;

            // Uses the same client click handler as the radio buttons built in CreateCommandRow.
            this.AutoRadioButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] =
                StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓙᓛᓘᓌᓎᓜᓜᒯᓖᓕᓜᒑᓝᓑᓒᓜᒒᒤ");

            // All editors start disabled; each is enabled only when a stored value for it is
            // parsed below.
            this.PeriodEditor.Enabled = this.FactorEditor.Enabled = this.MultiplierEditor.Enabled = this.DeviationEditor.Enabled = false;
            if (this.indicatorSeries != null && this.commandMatch != null)
            {
                // Get command parameters of the series
                string		parameterText = this.chart.UI.cer.cov(this.indicatorSeries);
                // Empty stored parameter text leaves every editor disabled.
                if (parameterText.Length > 0)
                {
                    // Getting hashtable with all the properties out of string.
                    try
                    {
                        // Any parse failure in this block is swallowed: editors already filled
                        // keep their values and the rest stay disabled.
                        StringDictionary	parameters = ChartCommand.ParseParameters(parameterText);

                        // Process indicator parameters
                        if (parameters.ContainsKey(StringDecoder.Decode("ᓙᓊᓛᓊᓖᓜ")))
                        {
                            string		values = parameters[StringDecoder.Decode("ᓙᓊᓛᓊᓖᓜ")];
                            // The first value goes to the period editor and the second to the
                            // editor of the matched command; further values are ignored. For
                            // example, "20,2" under the multiplier branch sets period 20 and
                            // multiplier 2.
                            string[]	valueParts = values.Split(',');
                            // Forecasting stores the degree before the period, so its first two
                            // values are swapped to match the editors.
                            if (valueParts.Length > 1 && this.commandMatch.bbc == StringDecoder.Decode("ᒯᓘᓛᓎᓌᓊᓜᓝᓒᓗᓐ"))
                            {
                                Array.Reverse(valueParts, 0, 2);
                            }
                            if (valueParts.Length > 0)
                            {
                                this.PeriodEditor.Value = double.Parse(valueParts[0]);
                                this.PeriodEditor.Enabled = true;
                            }
                            if (valueParts.Length > 1)
                            {
                                double secondValue = double.Parse(valueParts[1]);

                                if (this.commandMatch.bbc == StringDecoder.Decode("ᒯᓘᓛᓎᓌᓊᓜᓝᓒᓗᓐ"))
                                {
                                    this.FactorEditor.Value = secondValue;
                                    this.FactorEditor.Enabled = true;
                                }
                                else if (this.commandMatch.bbc == StringDecoder.Decode("ᒮᓗᓟᓎᓕᓘᓙᓎᓜ"))
                                {
                                    this.MultiplierEditor.Value = secondValue;
                                    this.MultiplierEditor.Enabled = true;
                                }
                                else if (this.commandMatch.bbc == StringDecoder.Decode("ᒫᓘᓕᓕᓒᓗᓐᓎᓛᒫᓊᓗᓍᓜ"))
                                {
                                    this.DeviationEditor.Value = secondValue;
                                    this.DeviationEditor.Enabled = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // mark selected indicator type
                HtmlInputRadioButton	selectedButton = this.CommandTable.FindControl(StringDecoder.Decode("ᒯᓘᓛᓖᓞᓕᓊ") + this.commandMatch.bbc) as HtmlInputRadioButton;
                // The button ID is the fixed prefix plus the command name, as built in
                // CreateCommandRow; when no button matches, every button stays unchecked.
                if (selectedButton != null)
                {
                    selectedButton.Checked = true;
                }

                // Display legend text parameters
                ChartCommandType		selectedType = (ChartCommandType)Enum.Parse(typeof(ChartCommandType), this.commandMatch.bbc, true);
                // The default text is the command's description key and the series name, with
                // fixed text around them.
                string		defaultLegendText = FinancialIndicatorGroupCommand.GetDescriptionKey(selectedType) + StringDecoder.Decode("ᒉᒑ") + this.series.Name + StringDecoder.Decode("ᒒ");
                // Text equal to the default checks the box and locks the text box; any custom text
                // is shown editable with the box unchecked.
                if (this.indicatorSeries.LegendText == defaultLegendText)
                {
                    this.LegendTextBox.Text = defaultLegendText;
                    this.LegendCheckBox.Checked = true;
                    this.LegendTextBox.Enabled = false;
                }
                else
                {
                    this.LegendTextBox.Text = this.indicatorSeries.LegendText;
                    this.LegendTextBox.Enabled = true;
                    this.LegendCheckBox.Checked = false;
                }
            }
            else
            {
                // Default value is 10% of points
                int		period = 1;
                if (this.series != null)
                {
                    // Integer division gives about a tenth of the points, rounded down to a
                    // multiple of five: 237 points give 237/10 = 23, then 23/5*5 = 20.
                    period = this.series.Points.Count / 10 / 5 * 5;
                }
                // Clamped to 1..1000; for example, 30 points give 3/5*5 = 0, which is raised to 1.
                if (period < 1)
                {
                    period = 1;
                }
                else if (period > 1000)
                {
                    period = 1000;
                }
                this.PeriodEditor.Value = period;

                // With no existing indicator, the automatic choice is selected and the legend uses
                // the generated text.
                this.AutoRadioButton.Checked = true;
                this.LegendCheckBox.Checked = true;
                this.LegendTextBox.Enabled = false;
            }
        }

        // Supported commands

        /// <summary>
        /// List of supported commands, in the order they must be displayed.
        /// </summary>
        internal static ChartCommandType[] MovingAverageCommands = new ChartCommandType[]
			{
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
        /// Finds the indicator series for the selected series
        /// </summary>
        private void FindSeries(System.Collections.IEnumerable items)
        {
            // The first Series item decides the target; later items are ignored because both
            // branches break.
            this.series = null;
            this.indicatorSeries = null;

            // Find the series service object 
            foreach (object serviceObject in items)
            {
                if (serviceObject is Series)
                {
                    // Save the last master series and find the dependant series
                    Series		masterSeries = this.chart.UI.cer.cou((Series)serviceObject);
                    // When the item resolves to a master series, the item is taken as the
                    // indicator and the master as the target; otherwise the item itself is the
                    // target.
                    if (masterSeries != null)
                    {
                        this.indicatorSeries = (Series)serviceObject;
                        this.series = masterSeries;
                        break;
                    }
                    this.series = (Series)serviceObject;
                    break;
                }
            }

            // Commands are tried in MovingAverageCommands order and the first match wins,
            // replacing any indicator set above; with no Series item, the lookup runs with a null
            // series.
            for (int commandIndex = 0; commandIndex < MovingAveragePropertyPage.MovingAverageCommands.Length; commandIndex++)
            {
                this.commandMatch = this.chart.UI.cer.a(this.series, MovingAveragePropertyPage.MovingAverageCommands[commandIndex]);
                if (this.commandMatch != null)
                {
                    this.indicatorSeries = this.commandMatch.b;
                    break;
                }
            }
        }

        /// <summary>
        /// Creates table row for the indicator radio box control
        /// </summary>
        private HtmlTableRow CreateCommandRow(string imageUrl, string commandName, string text, string legendText)
        {
            // Builds three cells: the command image, the radio button and the label.
            HtmlTableRow		row = new HtmlTableRow();
            HtmlTableCell		cell = new HtmlTableCell();
            row.Cells.Add(cell);

            cell.VAlign = StringDecoder.Decode("ᓖᓒᓍᓍᓕᓎ");
            cell.Style[StringDecoder.Decode("ᓠᓒᓍᓝᓑ")] = StringDecoder.Decode("ᒚᒡᓙᓡ");
            HtmlImage			image = new HtmlImage();
            image.Src = imageUrl;
            image.Alt = StringDecoder.Decode("");
            cell.Controls.Add(image);

            cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.VAlign = StringDecoder.Decode("ᓖᓒᓍᓍᓕᓎ");
            cell.Style[StringDecoder.Decode("ᓠᓒᓍᓝᓑ")] = StringDecoder.Decode("ᒚᒟᓙᓡ");
            HtmlInputRadioButton	radioButton = new HtmlInputRadioButton();
            // Every button shares this name, so the buttons form one group whose posted value is
            // the chosen command name that ApplyChanges reads.
            radioButton.Name = StringDecoder.Decode("ᒯᓘᓛᓖᓞᓕᓊ");
            radioButton.Value = commandName;
            // Same prefix-plus-name ID that OnPreRender looks up to check the current indicator's
            // button.
            radioButton.ID = StringDecoder.Decode("ᒯᓘᓛᓖᓞᓕᓊ") + commandName;
            radioButton.Style[StringDecoder.Decode("ᓠᓒᓍᓝᓑ")] = StringDecoder.Decode("ᒚᒝᓙᓡ");
            radioButton.Style[StringDecoder.Decode("ᓑᓎᓒᓐᓑᓝ")] = StringDecoder.Decode("ᒚᒝᓙᓡ");
            radioButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓙᓛᓘᓌᓎᓜᓜᒯᓖᓕᓜᒑᓝᓑᓒᓜᒒᒤ");
            // Carries the command's description key, the same key OnPreRender uses to build the
            // default legend text.
            radioButton.Attributes[StringDecoder.Decode("ᓕᓎᓐᓎᓗᓍᒽᓎᓡᓝ")] = legendText;
            cell.Controls.Add(radioButton);

            cell = new HtmlTableCell();
            row.Cells.Add(cell);
            cell.VAlign = StringDecoder.Decode("ᓖᓒᓍᓍᓕᓎ");
            cell.Align = StringDecoder.Decode("ᓕᓎᓏᓝ");
            cell.Style[StringDecoder.Decode("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ")] = StringDecoder.Decode("ᒝᓙᓡ");
            System.Web.UI.WebControls.Label		label = new System.Web.UI.WebControls.Label();
            label.Text = text;
            label.ID = StringDecoder.Decode("ᓕᓋᒯᓘᓛᓖᓞᓕᓊ") + commandName;
            // Ties the label to the radio button, so clicking the text selects that button.
            label.AssociatedControlID = radioButton.ID;
            cell.Controls.Add(label);

            return row;
        }
    }
}
