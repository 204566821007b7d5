/*
 * Generates financial indicator series from a chosen chart series and provides the indicator
 * commands, with the group type acting as a menu container that lists them. Indicator definitions
 * come from an embedded XML resource loaded once into a static document. The spaced display name
 * built from the command type selects a FinancialIndicator node, whose binding, output and
 * parameter entries are rewritten with the source and output series names before the chart's data
 * manipulator computes the formula. Execute runs the base command and then, for each target
 * series, removes any earlier generated series and calls CreateIndicatorSeries. SaveSeriesData and
 * LoadSeriesData carry the earlier series' serialized settings over to the new one, using the
 * series formula registry that links each source series and command type to its generated series.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;
using System.ComponentModel;
using System.Security.Permissions;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ChartCommands
{
	/// <summary>
	/// Adds financial indicator series calculated from the selected chart series.
	/// </summary>
	class CommandFinancialIndicators : CommandExecutor
	{
		/// <summary>
		/// Shared by all instances. It is filled on the first _readResXml call and reused
		/// afterwards.
		/// </summary>
		private static XmlDocument s_indicatorDocument = null;

		/// <summary>
		/// Created on the first GetSerializer call and reused by this instance for both saving and
		/// restoring.
		/// </summary>
		private XmlObjectSerializer _serializer = null;

		/// <summary>
		/// Spaced form of the command type, such as 'Moving Average'. CreateIndicatorSeries matches
		/// it against the XML Type element.
		/// </summary>
		private string _displayName = string.Empty;

		internal CommandFinancialIndicators(ChartCommandType type)
		  : base(type)
		{
			this.BuildDisplayName();
		}

		internal void BuildDisplayName()
		{
            // Inserts a space before each uppercase letter except the first: 'BollingerBands'
            // becomes 'Bollinger Bands'. Consecutive capitals each get their own space.
            string name = type.ToString();
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (char c in name) {
                if (System.Char.IsUpper(c) && builder.Length > 0)
                    builder.Append(' ');
                builder.Append(c);
            }
            _displayName = builder.ToString();
		}

		protected internal override CommandInterfaceType GetCommandIType()
		{
            // The group command is shown as a container
			if (((CommandExecutor)this).Type ==  ChartCommandType.FinancialIndicatorsGroup)
			{
				return CommandInterfaceType.Container;
			}
			return base.GetCommandIType();
		}

		protected internal override CommandPopupStyle GetCommandPopupStyle()
		{
            // The group command shows its sub commands as a menu
			if (((CommandExecutor)this).Type == ChartCommandType.FinancialIndicatorsGroup)
			{
				return CommandPopupStyle.Menu;
			}
			return base.GetCommandPopupStyle();
		}

		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			// If the command type is FinancialIndicatorsGroup we can pick the sub-menu items
			if (((CommandExecutor)this).Type == ChartCommandType.FinancialIndicatorsGroup)
			{
				// The order of this array is the order of the submenu entries. The group's own
				// type is not among them.
				return new ChartCommandType[] {
					ChartCommandType.MovingAverage,
					ChartCommandType.ExponentialMovingAverage,
					ChartCommandType.TriangularMovingAverage,
					ChartCommandType.WeightedMovingAverage,
					ChartCommandType.Forecasting,
					ChartCommandType.TypicalPrice,
					ChartCommandType.MedianPrice,
					ChartCommandType.WeightedClose,
					ChartCommandType.Envelopes,
					ChartCommandType.BollingerBands,
					ChartCommandType.ErrorBar};
			}
			return base.GetSubCommandTypes();
		}

		protected override void SetDefaultItems()
		{
			// Initilize the text of the command
			this.BuildDisplayName();

			// Call the base method
			base.SetDefaultItems();

			// Don't set these values for the Group command.
			if (this.type != ChartCommandType.FinancialIndicatorsGroup)
			{
                // Set default label text
				if (text == string.Empty)
				{
					// Looks up the resource key made of the type name plus LongText, e.g.
					// MovingAverageLongText.
					text = GetImageKey(this.type);
				}

				// Set default tooltip text
				if (description == string.Empty)
				{
					// Same lookup with the Description suffix, e.g. MovingAverageDescription.
					description = GetHelpKey(this.type);
				}
			}
		}
		
		protected override string GetImageName()
		{
			// Get the command name
            string strCommandType = type.ToString();

			// Build the resource name of the command image
            string strImageName = String.Format("{0}.Images.CommandIcons.Small.{1}.png", typeof(ChartUI).Namespace, strCommandType);

			return strImageName;
		}

		/// <summary>
		/// Returns the long text of the command
		/// </summary>
		/// <param name="type">Command Type</param>
		/// <returns></returns>
		internal static string GetImageKey(ChartCommandType type)
		{
            string strValue = type.ToString();
            return ChartUI.GetString(strValue + "LongText");
		}

		/// <summary>
		/// Returns the description of the command
		/// </summary>
		/// <param name="type">Command Type</param>
		/// <returns></returns>
		internal static string GetHelpKey(ChartCommandType type)
		{
            string strValue = type.ToString();
            return ChartUI.GetString(strValue + "Description");
		}
		
		/// <summary>
		/// Returns the accessibility text of the command
		/// </summary>
		/// <param name="type">Command Type</param>
		/// <returns></returns>
		internal static string GetDescriptionKey(ChartCommandType type)
		{
			string strValue = type.ToString();
			// CreateIndicatorSeries uses this Accessibility string as the leading part of each
			// output series' legend text.
			return ChartUI.GetString(strValue + "Accessibility");
		}

		/// <summary>
		/// Gets the financial indicators XML Document
		/// </summary>
		/// <returns></returns>
		private static XmlDocument _readResXml()
		{
			// Loaded only on the first call; later calls return the cached document.
			if (s_indicatorDocument == null)
			{
				// Read the indicator information from the resource file
				s_indicatorDocument = new XmlDocument();
                // The name is built from the chart type's namespace but looked up in the executing
                // assembly, so the embedded resource must carry that prefix for the stream to be
                // found.
                string resource = String.Format("{0}.CommonElements.FinancialIndicatorsXML.xml", typeof(Chart).Namespace);
                Stream stream = Assembly.GetExecutingAssembly().
                    GetManifestResourceStream(resource);
                s_indicatorDocument.Load(stream);
			}
			return s_indicatorDocument;
		}

        private string[] SplitSeriesNames(string strParameters)
        {
            // Keeps only the part before ':' in each comma-separated entry: 'Out:Y,Out:Y2' gives
            // {'Out','Out'}.
            string[] names = strParameters.Split(new char[] { ',' });
            for (int i = 0; i < names.Length; i++)
                names[i] = names[i].Split(new char[] { ':' })[0];
            return names;
        }

		/// <summary>
		/// Gets the number of Y values per point that is needed for the command
		/// </summary>
		/// <returns></returns>
		internal virtual int GetNeededYDepth()
		{
			// Virtual, so a derived command can report a different requirement than the XML gives.
			return GetYDepthFromDocument(this.type);
		}

		private static string SplitWords(ChartCommandType type)
		{
            string strValue = type.ToString();
            // Parse string command type to insert spaces
            StringBuilder builder = new System.Text.StringBuilder();
            foreach (char c in strValue) {
                if (System.Char.IsUpper(c) && builder.Length > 0)
                    builder.Append(' ');
                builder.Append(c);
            }
            return builder.ToString();
		}

		// Reads the number of Y values needed by the indicator
		internal static int GetYDepthFromDocument(ChartCommandType type)
        {
            // XML Type entries use the spaced form, e.g. 'Weighted Close'.
            string strXMLValue = SplitWords(type);

			int iValueToReturn = -1;

			XmlElement xRoot = _readResXml().DocumentElement;
			// Returns -1 when no node matches. Because GetEnableState tests YValuesPerPoint
			// against this value, -1 lets any applicable series pass.
			XmlNode xNode = xRoot.SelectSingleNode("FinancialIndicator[Type='" + strXMLValue + "']");
            if (xNode != null)
            {
                string strBinding = xNode.SelectSingleNode("Binding").InnerText;
                string[] strBindingValues = strBinding.Split(new char[] { ',' });
                // Only the last comma-separated binding entry counts. Its remainder after removing
                // 'Arg' is parsed, so a last entry 'Arg4' gives 4. An empty remainder keeps -1,
                // and a non-numeric one makes Int32.Parse throw.
                string strValue = strBindingValues[strBindingValues.Length - 1].Replace("Arg", string.Empty);
                if (strValue != string.Empty)
                {
                    iValueToReturn = Int32.Parse(strValue);
                }
            }
			return iValueToReturn;
		}

		private void CreateIndicatorSeries(Chart chart, string indicatorType, string seriesName, SeriesFormulaRegistry state, string formulaParameters, Color color, int width, out string actualParams)
		{
			// Builds the formula input, output and parameter strings from the XML node, runs the
			// financial formula, then styles and registers each output series. actualParams
			// returns the rule string stored with each output.
			XmlElement xRoot = _readResXml().DocumentElement;

            Dundas.Charting.WebControl.Series _series = chart.Series[seriesName];

			XmlNode xNode = xRoot.SelectSingleNode("FinancialIndicator[Type='" + indicatorType + "']");

            string strInputValue = string.Empty;
            actualParams = string.Empty;
        
            int iInputs = 1;
            double dPeriods = 1;

            // The points holding the maximum and minimum of a decoded value name are read only to
            // inspect their X values.
            DataPoint dataPoint1 = chart.Series[seriesName].Points.FindMaxValue(StringDecoder.Decode("ᓁ"));
            DataPoint dataPoint2 = chart.Series[seriesName].Points.FindMinValue(StringDecoder.Decode("ᓁ"));
            // Both X values being zero is taken to mean the points carry no X values, so the
            // period comes from the point count instead of the X range.
            bool bNoAxisValue = dataPoint1 != null && dataPoint2 != null && dataPoint1.XValue == 0 && dataPoint2.XValue == 0;
            if (bNoAxisValue)
            {
                // Integer division: 57 points gives 5, not 5.7.
                dPeriods = chart.Series[seriesName].Points.Count / 10;
            }
            else
            {
                // Example: X values ranging from 10 to 130 give 12.
                dPeriods = (dataPoint1.XValue - dataPoint2.XValue) / 10;
            }
            // Rounds the tenth down to a multiple of 5: 12 gives 2.4, then 2, then 10. Anything
            // under 5 becomes 0, which Math.Max lifts to 1 below.
            iInputs = (int)(dPeriods / 5) * 5;

			// Input parameters are joined with double spaces. Those whose decoded child field has
			// a decoded text get the derived period; the rest get the SeriesName text from the
			// XML.
			foreach (XmlNode xInputNode in xNode.SelectNodes("Parameters/Parameter[Type='Input Series']"))
			{
                if (strInputValue != String.Empty)
				{
					strInputValue += "  ";
				}

                if (xInputNode.SelectSingleNode(StringDecoder.Decode("ᓗᓊᓖᓎ")).InnerText == StringDecoder.Decode("ᓙᓎᓛᓒᓘᓍ"))
                {
                    strInputValue += Math.Max(1, iInputs);
                }
                else
                {
                    strInputValue += xInputNode.SelectSingleNode("SeriesName").InnerText;
                }
			}

            if (formulaParameters != string.Empty)
            {
                // Caller-supplied parameters replace the derived ones entirely, with a decoded
                // separator turned into the double-space delimiter.
                strInputValue = formulaParameters.Replace(StringDecoder.Decode("ᒤ"), "  ");
            }

			// actualParams swaps the double spaces for a decoded separator. strInputValue keeps
			// the double-space form that is passed to FormulaFinancial.
			actualParams = strInputValue.Replace("  ", StringDecoder.Decode("ᓅᒕ"));

			// Name of the generated output series
			string outputName = seriesName + "_" + this.type.ToString();

			// Replaces the name of the input series
            string inputSeries = xNode.SelectSingleNode("Binding").InnerText.Replace(StringDecoder.Decode("ᓒᓗ"), seriesName);

            // Replaces the name of the output series
            string outputSeries = xNode.SelectSingleNode(StringDecoder.Decode("ᓘᓞᓝᓙᓞᓝ")).InnerText.Replace(StringDecoder.Decode("ᓘᓞᓝ"), outputName);

            // The node's own decoded field, minus a decoded character, replaces indicatorType. It
            // must name a FinancialFormula member, matched case-insensitively at the Enum.Parse
            // below.
            indicatorType = xNode.SelectSingleNode(StringDecoder.Decode("ᓗᓊᓖᓎ")).InnerText.Replace(StringDecoder.Decode("ᒉ"), string.Empty);

            string strSeriesType = xNode.SelectSingleNode("SeriesType").InnerText;

			// Assembles the stored rule from a decoded four-slot format: input binding, output
			// binding, formula name and parameter list. Double spaces in the bindings become the
			// decoded separator.
			actualParams = String.Format(StringDecoder.Decode("ᓒᓗᓙᓞᓝᒦᓤᒙᓦᒕᒉᓘᓞᓝᓙᓞᓝᒦᓤᒚᓦᒕᒉᓏᓘᓛᓖᓞᓕᓊᒦᓤᒛᓦᒕᒉᓙᓊᓛᓊᓖᓜᒦᓤᒜᓦ"),
				inputSeries.Replace("  ", StringDecoder.Decode("ᓅᒕ")),
				outputSeries.Replace("  ", StringDecoder.Decode("ᓅᒕ")),
				indicatorType,
				actualParams);

			// Legend prefix from the Accessibility resource string of this type.
			string strLegendName = GetDescriptionKey(this.type);

            chart.DataManipulator.StartFromFirst = true;

            // This is to set the XValueIndexed to false of first item.
            bool bXValuesIndexed = chart.Series[seriesName].XValueIndexed;
            // XValueIndexed is cleared only while the formula runs and is restored in finally,
            // whether the formula succeeds or throws.
            try
            {
                // Set Indexed property of first series to false
                chart.Series[seriesName].XValueIndexed = false;

                // A name that is not a FinancialFormula member makes Enum.Parse throw
                // ArgumentException, a SystemException, so it is reported through the same wrapped
                // message.
                FinancialFormula financialFormula = (FinancialFormula)Enum.Parse(typeof(FinancialFormula), indicatorType, true);

                chart.DataManipulator.FormulaFinancial(financialFormula, strInputValue, inputSeries, outputSeries);
                foreach (string str in this.SplitSeriesNames(outputSeries))
                {
                    // An output series with no points, where FindMaxValue returns null, counts as
                    // a failure.
                    if (chart.Series[str].Points.FindMaxValue() == null)
                    {
                        throw new SystemException(StringDecoder.Decode("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓞᓝᓙᓞᓝᒉᓍᓊᓝᓊᒗ"));
                    }
                }
            }
            catch (SystemException ex)
            {
                // Message example: 'Failed to execute <formula name>. <inner message>'.
                throw new ApplicationException(String.Format("Failed to execute {0}. {1}", indicatorType, ex.Message));
            }
            finally
            {
                chart.Series[seriesName].XValueIndexed = bXValuesIndexed;
            }

            // Adjacent duplicates arise when one output series takes several values, e.g.
            // 'Out:Y,Out:Y2'. The loop skips the repeat so that series is styled and registered
            // once.
            string[] strRun_SeriesArrray = this.SplitSeriesNames(outputSeries);
            // assign correct series type to the new Series
            try
            {
                for (int i = 0; i < strRun_SeriesArrray.Length; i++)
                {
                    //Skip if duplicate Entry appears
                    if (i > 0 && (strRun_SeriesArrray[i] == strRun_SeriesArrray[i - 1]))
                        continue;

                    string strRunSeriesName = strRun_SeriesArrray[i];
                    Dundas.Charting.WebControl.Series runSeries = chart.Series[strRunSeriesName];

                    // The series type comes from the XML SeriesType text, parsed
                    // case-insensitively.
                    runSeries.Type = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), strSeriesType, true);
                    runSeries.XValueIndexed = _series.XValueIndexed;
                    // When the lowercase type name occurs within a decoded string, the output is
                    // removed and reinserted at the source series' current index, so it sits just
                    // ahead of the source in the collection.
                    if (StringDecoder.Decode("ᓊᓛᓎᓊᒕᓛᓊᓗᓐᓎ").IndexOf(strSeriesType.ToLower()) != -1)
                    {
                        chart.Series.Remove(runSeries);
                        chart.Series.Insert(chart.Series.IndexOf(_series), runSeries);
                    }

                    // Set Series Properties
                    if (dataPoint1 != null && dataPoint2 != null && dataPoint1.XValue == 0 && dataPoint2.XValue == 0)
                    {
                        // When the source has no real X values, the output points are zeroed too,
                        // so they keep the source's form.
                        DataPointCollection dataPoints = runSeries.Points;
                        foreach (DataPoint dataPoint in dataPoints)
                        {
                            dataPoint.XValue = 0;
                        }
                    }
                    // Example: a source whose legend name is 'Sales' gives '<accessibility text>
                    // of Sales'.
                    runSeries.LegendText = String.Format("{0} of {1}", strLegendName, chart.Series[seriesName].GetLegendName());
                    runSeries.ShowInLegend = true;
                    runSeries.ChartArea = _series.ChartArea;
                    runSeries.Legend = _series.Legend;

                    // Store the rule for the formula series
                    state.AddFormulaInfo(_series, runSeries, this.type.ToString(), actualParams);
                }
            }
            catch
            {
                // Remove the series created so far
                for (int i = 0; i < strRun_SeriesArrray.Length; i++)
                {
                    //Skip if duplicate Entry appears
                    if (i > 0 && (strRun_SeriesArrray[i] == strRun_SeriesArrray[i - 1]))
                        continue;

                    // The cleanup removes each distinct output series named in the binding before
                    // rethrowing the original exception to Execute.
                    string strRunSeriesName = strRun_SeriesArrray[i];

                    Dundas.Charting.WebControl.Series runSeries = chart.Series[strRunSeriesName];
                    chart.Series.Remove(runSeries);
                }
                throw;
            }
        }

		internal override bool IsSupportState()
		{
			// Reported for every type, the group included.
			return true;
		}

		internal override bool GetEnableState(Command cmd, object context, string parameters)
		{
            // Group Command
            if (this.type == ChartCommandType.FinancialIndicatorsGroup)
			{
				// The group is always enabled because it only opens its submenu.
				return true;
			}

            System.Collections.ArrayList selCollection = CreateMergeContext(cmd, context, parameters, ContextElementType.Series);
            if (selCollection.Count != 0)
            {
                //Get only first element selected
                ObjectInfo ce = null;
                // Only the first Series element in the selection decides the state; any others are
                // ignored.
                foreach (ObjectInfo ceTmp in selCollection)
                {
                    if (ceTmp.ElementType == ContextElementType.Series)
                    {
                        ce = ceTmp;
                        break;
                    }
                }

                if (ce != null)
                {
                    Dundas.Charting.WebControl.Series series = (Dundas.Charting.WebControl.Series)ce.HitSeries;
                    if (CanApplyToSeries(series))
                    {
                        // Example: an indicator needing 4 Y values stays disabled on a series with
                        // 1 Y value per point.
                        return series.YValuesPerPoint >= GetNeededYDepth();
                    }
                }
            }
            else
            {
                // No elements selected, set state for the command depending on number of visible series
                selCollection = GetChartElements(cmd, ContextElementType.Series, true);
                // Only the first element of the fallback list is checked.
                if (selCollection.Count > 0 && CanApplyToSeries(((ObjectInfo)selCollection[0]).HitSeries))
                {
                    return ((ObjectInfo)selCollection[0]).HitSeries.YValuesPerPoint >= this.GetNeededYDepth();
                }
            }

			return false;
		}
		
		/// <summary>
		/// Gets the serializer for FormulaType controls(OHLC, MA, etc...)
		/// </summary>
		/// <returns></returns>
		private ObjectSerializer GetSerializer()
		{
			if (_serializer == null)
			{
				// Created once per instance, with serialization limited to the names in
				// IncludeFilter.
				_serializer = new XmlObjectSerializer();
				_serializer.IncludeFilter = "xmlns:custom,type,key,value,SeriesName,ChartArea,xmlns:sizes,ChartType,Sizes";
				_serializer.IsEnabled = false;
			}
			return _serializer;
		}

		/// <summary>
		/// Serializes the FormulaType series
		/// </summary>
        internal void SaveSeriesData(SeriesFormulaRegistry state, Dundas.Charting.WebControl.Series series, Stream fileStream)
		{
			// Finds the generated series registered for this source and command type. With none
			// registered nothing is written and the stream stays empty.
			SeriesFormulaRegistry.FormulaInfo refSeries = state.GetFormulaInfo(series, this.type.ToString());
            if (refSeries != null)
            {
                this.GetSerializer().Serialize(refSeries.FormulaSeries, fileStream);
            }
		}

		/// <summary>
		/// Deserializes the FormulaType series
		/// </summary>
        internal void LoadSeriesData(SeriesFormulaRegistry state, Dundas.Charting.WebControl.Series series, Stream fileStream)
		{
			// Get Formula Type and check for serialization
			SeriesFormulaRegistry.FormulaInfo refSeries = state.GetFormulaInfo(series, this.type.ToString());
            // An empty stream means nothing was saved, so restoring is skipped. The position is
            // rewound because saving left it at the end.
            if (refSeries != null && fileStream.Length > 0)
			{
				fileStream.Position = 0;
                this.GetSerializer().Deserialize(refSeries.FormulaSeries, fileStream);
			}
		}

		/// <summary>
		/// Checks the validity of the Series
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		internal bool CanApplyToSeries(Dundas.Charting.WebControl.Series s)
		{
			// Rejects null and 17 chart types, so polar, pie-like, bar-oriented, price-change
			// types and existing error bar series never get an indicator.
			if ((null != s) &&
				(s.Type != SeriesChartType.ErrorBar) &&
                (s.Type != SeriesChartType.Bar) &&
                (s.Type != SeriesChartType.Doughnut) &&
                (s.Type != SeriesChartType.Funnel) &&
                (s.Type != SeriesChartType.Gantt) &&
                (s.Type != SeriesChartType.Kagi) &&
                (s.Type != SeriesChartType.Pie) &&
                (s.Type != SeriesChartType.PointAndFigure) &&
                (s.Type != SeriesChartType.Polar) &&
                (s.Type != SeriesChartType.Pyramid) &&
                (s.Type != SeriesChartType.Radar) &&
                (s.Type != SeriesChartType.Rose) &&
                (s.Type != SeriesChartType.StackedRose) &&
                (s.Type != SeriesChartType.Renko) &&
                (s.Type != SeriesChartType.StackedBar) &&
                (s.Type != SeriesChartType.StackedBar100) &&
                (s.Type != SeriesChartType.ThreeLineBreak))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
            // Per-series work happens only when the base command reports success. Otherwise its
            // result is returned as is.
            CommandResult cer = base.Execute(cmd, selectedObject, parameters);

			// Return if the execute routine did not go through.
			if (cer.IsSuccess())
			{
				try
				{
                    // Targets come from the selection; with none, the chart's series list is used
                    // instead.
                    ArrayList aL = CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.Series);
		
					// Get Command parameters
                    StringDictionary stringDctParams = CommandExecutor.ParseParams(parameters);

					if (aL.Count == 0)
					{
						aL = GetChartElements(cmd, ContextElementType.Series, true);
					}

					foreach (ObjectInfo ce in aL)
					{
                        SeriesFormulaRegistry seriesState = cmd.ChartUI.SeriesFormulaRegistry;
                        Chart chart = cmd.ChartUI.ChartObj;
                        Dundas.Charting.WebControl.Series series = ce.HitSeries;
						string cmdParameters = string.Empty;

						if (CanApplyToSeries(series))
						{
							if (stringDctParams.ContainsKey("cmdParameters"))
							{
								cmdParameters = stringDctParams["cmdParameters"];
							}

							if (series != null)
							{
								string actualParams = string.Empty;
                                // Save the old settings first
                                using (MemoryStream originalStream = new MemoryStream())
                                {
                                    SaveSeriesData(seriesState, series, originalStream);

                                    // An earlier output of this command on the same series is
                                    // removed from the chart and the registry before the new one
                                    // is generated.
                                    if (seriesState.IsPresentFormula(series, this.type.ToString()))
                                    {
                                        SeriesFormulaRegistry.FormulaInfo oldRefSeries = seriesState.GetFormulaInfo(series, this.type.ToString());
                                        if (ce != null)
                                        {
                                            // Remove old generated series from the web chart
                                            chart.Series.Remove(oldRefSeries.FormulaSeries);

                                            // Remove the serialized rule for formula series
                                            seriesState.DeleteFormulaInfo(series, this.type.ToString());
                                        }
                                    }

                                    // Start to generate the new formula series
                                    this.CreateIndicatorSeries(chart, _displayName, series.Name, seriesState, cmdParameters, Color.Empty, 3, out actualParams);

                                    // Restore the saved settings
                                    LoadSeriesData(seriesState, series, originalStream);
                                }
							}
						}
					}
				}
				catch (Exception ex)
				{
                    // Any failure, including the wrapped formula error, stops the loop and returns
                    // a failed result carrying the message. Series processed earlier keep their
                    // new outputs.
                    return new CommandResult(false, ex.Message);
				}
			}
			return cer;
		}
	}
}
