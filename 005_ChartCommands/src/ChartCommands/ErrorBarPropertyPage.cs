using System;
using System.Globalization;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;

namespace ChartCommands
{
    /// <summary>
    /// Error bar property page.
    /// </summary>
    internal class ErrorBarPropertyPage : ChartPropertyPageControls
    {
        // Private members
        private Chart _chart;
        /// <summary>
        /// These fields are filled again on every call to IsVisible, ApplyChanges and OnPreRender,
        /// so they never carry state between requests.
        /// </summary>
        private System.Collections.IEnumerable _selectedObjects;
        private Series _selectedSeries;
        private Series _errorSeries;

        /// <summary>
        /// Indicates whether user controls of current property pages
        /// should be displayed or hidden.
        /// </summary>
        /// <returns>True - user controls should be displayed, 
        /// False - user controls should be hidden. </returns>
        internal override bool IsVisible()
        {
            // Get chart reference
            _chart = Chart;

            // Get selected objects
            _selectedObjects = ChartContextItems();

            // Find selected series
            foreach (object obj in ChartContextItems())
            {
                // Double chack type of selected object
                if (obj is Series)
                {
                    // Get parent series (check for secondary series)
                    Series parentSeries = _chart.UI.McService.GetParentSeries((Series)obj);
                    // A non-null parent means the selected series was derived from another series.
                    if (parentSeries != null)
                    {
                        // Check each command extension of the parent series
                        for (int index = 0; index < MovingAveragePropertyPage.MovingAverageCommands.Length; index++)
                        {
                            // Get command extension
                            ChartSeriesState.CommandMatch extenstion = _chart.UI.McService.GetCommandExtension(
                                parentSeries,
                                MovingAveragePropertyPage.MovingAverageCommands[index]);
                            // Series are compared by reference. Only a series that is the
                            // extension of one of the moving-average commands hides the page.
                            if (extenstion != null && extenstion.Series == (Series)obj)
                            {
                                // Do not display property pages
                                // for secondary series objects
                                return false;
                            }
                        }
                    }

                    // Only the first Series in the selection decides, and any other derived series
                    // still shows the page.
                    return true;
                }
            }
            
            // A selection with no Series hides the page.
            return false;
        }

        /// <summary>
        /// Apply user changes.
        /// </summary>
        internal override void ApplyChanges()
        {
            // Call base method
            base.ApplyChanges();

            // Get chart reference
            _chart = Chart;

            // Get selected objects
            _selectedObjects = ChartContextItems();
            // Reset so values from an earlier call cannot leak into this one.
            _selectedSeries = null;
            _errorSeries = null;

            // Find selected series
            this.FindSelectedSeries(_selectedObjects);
            // With no series selected, nothing is changed.
            if (_selectedSeries != null)
            {
                // Delete previous error bar indicator series
                if (_errorSeries != null)
                {
                    // The old indicator series is removed before anything is added, so a new
                    // indicator replaces it rather than adding a second one. This happens even
                    // when no new indicator follows, which is how the page removes an indicator.
                    int indexToRemove = _chart.Series.GetIndex(_errorSeries.Name);
                    // GetIndex gives a negative index when no series has that name, so removal is
                    // skipped instead of failing.
                    if (indexToRemove >= 0)
                    {
                        _chart.Series.RemoveAt(indexToRemove);
                    }
                }

                string type = GetRequestValue(StringDecoder.Decode("ᒮᓛᓛᓘᓛᒫᓊᓛᒽᓢᓙᓎ"));
                // When the posted type equals this value, no command runs, so the only effect of
                // applying is the removal above.
                if (type != StringDecoder.Decode("ᒷᓘᓗᓎ"))
                {
                    // Get error bar command
                    Command errorBarCommand = _chart.UI.Commands.FindCommand(ChartCommandType.ErrorBar);
                    // If the command is not registered, the old indicator has already been removed
                    // and nothing replaces it.
                    if (errorBarCommand != null)
                    {
                        // Create parameter string
                        string parameterString = string.Empty;
                        string errorBarType = type;
                        if ((StringDecoder.Decode("ᒾᓙᓙᓎᓛᒕᒵᓘᓠᓎᓛ").IndexOf(errorBarType) != -1))
                        {
                            errorBarType += StringDecoder.Decode("ᒮᓛᓛᓘᓛ");
                        }
                        parameterString += StringDecoder.Decode("ᒮᓛᓛᓘᓛᒫᓊᓛᒼᓝᓢᓕᓎᒦ") + errorBarType;

                        // Set error bar calculation field
                        string parameter = string.Empty;
                        string calculation = GetRequestValue(StringDecoder.Decode("ᒮᓛᓛᓘᓛᒬᓊᓕᓌᒽᓢᓙᓎ"));
                        if (calculation == StringDecoder.Decode("ᒼᓝᓊᓗᓍᓊᓛᓍ"))
                        {
                            parameter = StringDecoder.Decode("ᒼᓝᓊᓗᓍᓊᓛᓍᒮᓛᓛᓘᓛᒑ");
                            // The cast to int truncates toward zero, so 2.9 becomes 2. The two
                            // branches below keep fractions. Invariant culture always writes '.'
                            // as the decimal separator, matching the invariant parse in
                            // SetNumericValue.
                            parameter += ((int)GetDoubleValue(StringDecoder.Decode("ᒼᓝᓊᓗᓍᓊᓛᓍᒬᓊᓕᓌᒿᓊᓕᓞᓎ"))).ToString(CultureInfo.InvariantCulture);
                            parameter += StringDecoder.Decode("ᒒ");
                        }
                        else if (calculation == StringDecoder.Decode("ᒭᓎᓟᓒᓊᓝᓒᓘᓗ"))
                        {
                            parameter = StringDecoder.Decode("ᒼᓝᓊᓗᓍᓊᓛᓍᒭᓎᓟᓒᓊᓝᓒᓘᓗᒑ");
                            parameter += ((int)GetDoubleValue(StringDecoder.Decode("ᒭᓎᓟᓒᓊᓝᓒᓘᓗᒬᓊᓕᓌᒿᓊᓕᓞᓎ"))).ToString(CultureInfo.InvariantCulture);
                            parameter += StringDecoder.Decode("ᒒ");
                        }
                        else if (calculation == StringDecoder.Decode("ᒹᓎᓛᓌᓎᓗᓝᓊᓐᓎ"))
                        {
                            parameter = StringDecoder.Decode("ᒹᓎᓛᓌᓎᓗᓝᓊᓐᓎᒑ");
                            parameter += GetDoubleValue(StringDecoder.Decode("ᒹᓎᓛᓌᓎᓗᓝᓊᓐᓎᒬᓊᓕᓌᒿᓊᓕᓞᓎ")).ToString(CultureInfo.InvariantCulture);
                            parameter += StringDecoder.Decode("ᒒ");
                        }
                        else if (calculation == StringDecoder.Decode("ᒯᓒᓡᓎᓍ"))
                        {
                            parameter = StringDecoder.Decode("ᒯᓒᓡᓎᓍᒿᓊᓕᓞᓎᒑ");
                            parameter += GetDoubleValue(StringDecoder.Decode("ᒯᓒᓡᓎᓍᒬᓊᓕᓌᒿᓊᓕᓞᓎ")).ToString(CultureInfo.InvariantCulture);
                            parameter += StringDecoder.Decode("ᒒ");
                        }

                        // If the posted calculation matches none of the branches above, parameter
                        // stays empty and this key is sent with no value.
                        parameterString += StringDecoder.Decode("ᒕᒉᒮᓛᓛᓘᓛᒫᓊᓛᒽᓢᓙᓎᒦ") + parameter;

                        // Set series name parameter
                        parameterString += StringDecoder.Decode("ᒕᒉᒮᓛᓛᓘᓛᒫᓊᓛᒼᓎᓛᓒᓎᓜᒦ") + _selectedSeries.Name;

                        // Execute command
                        errorBarCommand.Execute(_selectedSeries, parameterString);

                        // Find error bar indicator series series
                        ChartSeriesState.CommandMatch errorBarCommandExtension = _chart.UI.McService.GetCommandExtension(_selectedSeries, errorBarCommand.CommandType);
                        if (errorBarCommandExtension != null)
                        {
                            // Keeps the new indicator so the page refers to it without another
                            // search.
                            this._errorSeries = errorBarCommandExtension.Series;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Control initialization method.
        /// </summary>
        /// <param name="control">Parend property pages control.</param>
        internal override void InitPage(PropertyPagesClassControl control)
        {
            base.InitPage(control);

            // Set caption
            CaptionValue = StringDecoder.Decode("ᒮᓛᓛᓘᓛᒉᒫᓊᓛᓜ");

            // The page icon is set only when the error bar command is registered.
            Command ec = Chart.UI.Commands.FindCommand(ChartCommandType.ErrorBar);
            if (ec != null) ImageUrl = ChartHttpHandler.GetUrl(ec);
        }

        /// <summary>
        /// Finds series that is associated with selected property grid object.
        /// </summary>
        /// <param name="list">Collection of selected property grid objects.</param>
        private void FindSelectedSeries(System.Collections.IEnumerable list)
        {
            _selectedSeries = null;
            _errorSeries = null;

            // Find selected object
            foreach (object obj in list)
            {
                if (obj is Series)
                {
                    Series parentSeries = this._chart.UI.McService.GetParentSeries((Series)obj);
                    if (parentSeries != null)
                    {
                        // A derived series was selected, so its parent is the series being edited.
                        // It is taken as the indicator only when it is the parent's error bar series.
                        ChartSeriesState.CommandMatch derivedMatch = this._chart.UI.McService.GetCommandExtension(parentSeries, ChartCommandType.ErrorBar);
                        if (derivedMatch != null && derivedMatch.Series == (Series)obj)
                        {
                            _errorSeries = (Series)obj;
                        }
                        _selectedSeries = parentSeries;
                    }
                    else
                    {
                        // Selected series
                        _selectedSeries = (Series)obj;
                    }
                    // Only the first Series in the list is used.
                    break;
                }
            }

            // Find error bar indicator series of the selected series
            ChartSeriesState.CommandMatch errorBarExtension = _chart.UI.McService.GetCommandExtension(_selectedSeries, ChartCommandType.ErrorBar);
            if (errorBarExtension != null)
            {
                _errorSeries = errorBarExtension.Series;
            }
        }

        /// <summary>
        /// Sets control's initial values.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // User control initialization
            UpperImage.Src = ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᒮᓛᓛᓘᓛᒫᓊᓛᒫᓘᓝᓑᒗᓐᓒᓏ"), Chart);
            LowerImage.Src = ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᒮᓛᓛᓘᓛᒫᓊᓛᒵᓘᓠᓎᓛᒗᓐᓒᓏ"), Chart);
            MeanImage.Src = ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᒮᓛᓛᓘᓛᒫᓊᓛᒷᓘᓗᓎᒗᓐᓒᓏ"), Chart);
            StdDevImage.Src = ChartHttpHandler.GetUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᒮᓛᓛᓘᓛᒫᓊᓛᒾᓙᓙᓎᓛᒗᓐᓒᓏ"), Chart);

            // Get chart reference
            _chart = Chart;

            // Get selected objects
            _selectedObjects = ChartContextItems();
            _selectedSeries = null;
            _errorSeries = null;

            // Find selected series
            this.FindSelectedSeries(_selectedObjects);
            // With no indicator, the radios keep their current state and the defaults below fill
            // in the choice.
            if (_errorSeries != null)
            {
                // Set error bar indicator type
                string type = _errorSeries[StringDecoder.Decode("ᒮᓛᓛᓘᓛᒫᓊᓛᒼᓝᓢᓕᓎ")];
                if (type != null)
                {
                    // The comparisons ignore case.
                    if (String.Compare(type, StringDecoder.Decode("ᒫᓘᓝᓑ"), true) == 0)
                    {
                        MeanRadio.Checked = true;
                    }
                    else if (String.Compare(type, StringDecoder.Decode("ᒾᓙᓙᓎᓛᒮᓛᓛᓘᓛ"), true) == 0)
                    {
                        StdDevRadio.Checked = true;
                    }
                    else if (String.Compare(type, StringDecoder.Decode("ᒵᓘᓠᓎᓛᒮᓛᓛᓘᓛ"), true) == 0)
                    {
                        PercentRadio.Checked = true;
                    }
                }

                // Set error bar indicator value
                type = _errorSeries[StringDecoder.Decode("ᒮᓛᓛᓘᓛᒫᓊᓛᒽᓢᓙᓎ")];
                if (type != null)
                {
                    // A malformed value makes double.Parse throw inside SetNumericValue. It is
                    // swallowed so the page still renders, but the radio may already be checked
                    // while its editor keeps its previous value.
                    try
                    {
                        // Lowercased so the StartsWith checks can use lowercase literals. ToLower
                        // follows the current culture.
                        type = type.ToLower();
                        if (type.StartsWith(StringDecoder.Decode("ᓜᓝᓊᓗᓍᓊᓛᓍᓎᓛᓛᓘᓛ")))
                        {
                            PercentageRadio.Checked = true;
                            SetNumericValue(PercentageEditor, type);
                        }
                        else if (type.StartsWith(StringDecoder.Decode("ᓜᓝᓊᓗᓍᓊᓛᓍᓍᓎᓟᓒᓊᓝᓒᓘᓗ")))
                        {
                            StdErrorRadio.Checked = true;
                            SetNumericValue(StdErrorEditor, type);
                        }
                        else if (type.StartsWith(StringDecoder.Decode("ᓙᓎᓛᓌᓎᓗᓝᓊᓐᓎ")))
                        {
                            FixedValueRadio.Checked = true;
                            SetNumericValue(FixedValueEditor, type);
                        }
                        else if (type.StartsWith(StringDecoder.Decode("ᓏᓒᓡᓎᓍᓟᓊᓕᓞᓎ")))
                        {
                            CustomRadio.Checked = true;
                            SetNumericValue(CustomEditor, type);
                        }
                    }
                    catch
                    {
                        // catch any error here to make sure that we didn't throw an exception
                    }
                }
            }

            // Enable controls
            NoneRadio.Checked = (!PercentRadio.Checked &&
                !StdDevRadio.Checked &&
                !MeanRadio.Checked);
            // With no method detected, the percentage option is the default, just as none is the
            // default style above.
            PercentageRadio.Checked = (!StdErrorRadio.Checked &&
                !FixedValueRadio.Checked &&
                !CustomRadio.Checked);
            // Only the editor of the checked method accepts input.
            PercentageEditor.Enabled = PercentageRadio.Checked;
            StdErrorEditor.Enabled = StdErrorRadio.Checked;
            FixedValueEditor.Enabled = FixedValueRadio.Checked;
            CustomEditor.Enabled = CustomRadio.Checked;

            // Set chart reference
            PercentageEditor.Chart = _chart;
            StdErrorEditor.Chart = _chart;
            FixedValueEditor.Chart = _chart;
            CustomEditor.Chart = _chart;
        }

        /// <summary>
        /// Sets the numeric editor value from the indicator string.
        /// </summary>
        /// <param name="numericEditor">Editor to set.</param>
        /// <param name="value">Indicator string with the value in brackets.</param>
        private void SetNumericValue(DundasNumericEditor numericEditor, string value)
        {
            int index = value.IndexOf('(');
            // index > 0 needs at least one character before '('. For "x(12.5)" the text after it
            // is "12.5)", which trims to "12.5". Without a '(' the editor is left unchanged.
            if (index > 0)
            {
                // Fixed value indicator
                string indicatorString = value.Substring(index + 1);
                indicatorString = indicatorString.TrimEnd(' ', ')');
                // Throws on text that is not a number; OnPreRender catches it.
                numericEditor.Value = double.Parse(indicatorString, CultureInfo.InvariantCulture);
            }
        }
    }
}
