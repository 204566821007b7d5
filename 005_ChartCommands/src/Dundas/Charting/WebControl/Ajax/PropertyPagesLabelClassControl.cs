/*
 * Backs the "Labels" page of the AJAX chart property editor, moving label settings between a chart
 * series and the page's controls in both directions. OnPreRender reads the series chosen by
 * GetChartSeries into these controls: the show-labels and smart-labels checkboxes, angle, color,
 * font, the position radio buttons or style list, and format with precision. It also emits a
 * script table that maps chart types to label style names. ApplyChanges later reads the posted
 * request values and writes them to the series covered by the chart context. The chart-type to
 * label-style-attribute mapping appears twice, in ParseLabelStyle and inline in OnPreRender, so
 * the two must change together.
 */
using System;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl.ChartTypes;
using Dundas.Charting.WebControl.Utilities;

namespace Dundas.Charting.WebControl.Ajax
{
    /// <summary>
    /// Summary description for PropertyPagesLabelClassControl.	
    /// </summary>
    internal class PropertyPagesLabelClassControl : PropertyPagesLabelClass
    {
        #region " Auxiliary methods & properties "

        /// <summary>
        /// Gets current chart series
        /// </summary>
        /// <returns>Chart series or null when failed</returns>
        private Series GetChartSeries()
        {
            // Starts from the chart's first series, or null when there are none, so a context
            // holding only the Chart or null still yields a series.
            Series series = null;

            if (this.Chart.Series.Count > 0)
                series = this.Chart.Series[0];

            // A Series in the context ends the search at once. A ChartArea takes the first enabled
            // series bound to it by name, but that break only leaves the inner loop, so a later
            // context item can still replace it. Example: context {areaA, series2} yields series2.
            foreach (object obj in this.ChartContext)
            {
                if (obj is Series)
                {
                    series = (Series)obj;
                    break;
                }
                else if (obj is ChartArea)
                {
                    foreach (Series s in this.Chart.Series)
                        if (s.Enabled && s.ChartArea == ((ChartArea)obj).Name)
                        {
                            series = s;
                            break;
                        }
                }
            }

            return series;
        }

        /// <summary>
        /// The page is shown if any context item is null, the chart, a series or a chart area. An
        /// empty context, or one holding only other object types, hides it.
        /// </summary>
        internal override bool IsVisible()
        {
            foreach (object obj in this.ChartContext)
                if (obj == null || obj is Chart || obj is Series || obj is ChartArea)
                    return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Updates properties for single series
        /// </summary>
        /// <param name="series">Chart series object</param>
        public void ApplyChanges(Series series)
        {
            // Checkboxes post "on" only when checked, so a missing value maps to false.
            series.ShowLabelAsValue = this.GetRequestValue("ShowLabels") == "on";
            series.SmartLabels.Enabled = this.GetRequestValue("SmartLabels") == "on";
            // The posted angle is truncated toward zero by the int cast, e.g. 45.7 becomes 45.
            series.FontAngle = (int)this.GetRequestDouble("AngleValue");

            // Update label style

            // Find label style attribute name first
            string labelStyleAttributeName;
            Type labelStyleType;
            // The attribute name comes from GetChartSeries, not from the series parameter. So when
            // several series are updated, each receives the style attribute name derived from that
            // one series.
            this.ParseLabelStyle(out labelStyleAttributeName, out labelStyleType);

            // Update label style attribute
            if (labelStyleAttributeName != String.Empty)
            {
                string selValue = String.Empty;

                // Delete all possible label style attributes
                string[] labelStyles = "LabelStyle,BarLabelStyle,FunnelLabelStyle,PyramidLabelStyle".Split(',');
                // These four attribute names are cleared before any new value is written. A choice
                // of Auto or an empty selection below therefore leaves none of them set.
                foreach (string labelStyle in labelStyles)
                {
                    series.DeleteAttribute(labelStyle);
                }

                // Set new label style attribute
                if (labelStyleAttributeName == "LabelStyle")
                {
                    // The generic style is read from the LP_Placement radio group; "Auto" leaves
                    // the attribute unset.
                    selValue = this.GetRequestValue("LP_Placement");
                    if (selValue != "Auto")
                        series.SetAttribute(labelStyleAttributeName, selValue);
                }
                else
                {
                    // Bar, pie, funnel and pyramid styles come from LabelStyleOtherList; an empty
                    // post leaves the attribute unset.
                    selValue = this.GetRequestValue("LabelStyleOtherList");
                    if (selValue != String.Empty)
                        series.SetAttribute(labelStyleAttributeName, selValue);
                }
            }

            // Update label format
            string curFormat = this.GetRequestValue("Format");
            // Format is the one-letter value from the Format list ("" for NotSet) and
            // PrecisionValue supplies its digits, so "N" plus "2" becomes "N2".
            string curPrecision = this.GetRequestValue("PrecisionValue");
            string labelFormat;
            string labelPrecision;
            // Splitting the current LabelFormat lets an unchanged format letter be told apart from
            // a newly chosen one.
            this.ParseFormat(series.LabelFormat, out labelFormat, out labelPrecision);
            // A tag of "Y" marks the precision as edited. Without it, an unchanged format letter
            // keeps the old LabelFormat even if a precision value was posted.
            bool updatePrecision = this.GetRequestValue("PrecisionValueTag") == "Y";

            // Example: existing "N2" with posted Format "N" and PrecisionValue "4" stays "N2"
            // unless the tag is "Y", which gives "N4". A posted "C" gives "C4" regardless of the
            // tag, and an empty Format clears LabelFormat.
            if (curFormat != String.Empty)
            {
                if (curFormat != labelFormat)
                    series.LabelFormat = this.GetRequestValue("Format") + this.GetRequestValue("PrecisionValue");
                else
                {
                    // Update label format
                    if (updatePrecision)
                        series.LabelFormat = this.GetRequestValue("Format") + this.GetRequestValue("PrecisionValue");
                }
            }
            else
                series.LabelFormat = String.Empty;

            // Color and font arrive as strings from their editors and are parsed back into values
            // here.
            series.FontColor = DundasColorEditor.ParseColor(GetRequestValue("ColorValue"));
            series.Font = DundasFontEditor.String2Font(GetRequestValue("FontValue"));
        }

        /// <summary>
        /// Update effect properties
        /// </summary>
        internal override void ApplyChanges()
        {
            // Call base function
            base.ApplyChanges();


            // A ChartArea updates only the enabled series bound to it, while a Chart or null
            // updates every series, enabled or not, and stops the loop because all series are
            // already covered. A series reached both directly and through its area is updated
            // twice with the same values.
            foreach (object obj in this.ChartContext)
            {
                if (obj is ChartArea)
                {
                    foreach (Series series in this.Chart.Series)
                    {
                        if (series.Enabled && series.ChartArea == ((ChartArea)obj).Name)
                            this.ApplyChanges(series);
                    }
                }
                else if (obj is Series)
                    this.ApplyChanges((Series)obj);
                else if (obj is Chart || obj == null)
                {
                    foreach (Series series in this.Chart.Series)
                    {
                        this.ApplyChanges(series);
                    }
                    break;
                }
            }
        }

        internal override void InitPage(PropertyPagesClassControl control)
        {
            // The base initialisation runs first; the caption and icon are set afterwards, with
            // the icon URL resolved through the chart's HTTP handler.
            base.InitPage(control);
            this.captionText = "Labels";
            this.imageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::labels_pp.gif", this.PageControl.Chart);
        }

        /// <summary>
        /// Generate client-side script for given chart types
        /// </summary>
        /// <param name="chartTypes"></param>
        /// <param name="labelStyle"></param>
        /// <returns></returns>
        private String GeneratePositionItems(SeriesChartType[] chartTypes, Type labelStyle)
        {
            // Builds one script object literal whose chartTypes and labelStyle strings are joined
            // with semicolons. The style list is made of the enum's member names, in the order
            // Enum.GetNames returns them.
            StringBuilder sb = new StringBuilder();

            sb.Append("{");
            sb.Append(" chartTypes : '" + AjaxUtils.JoinSeriesChartTypes(chartTypes, ";") + "'");
            sb.Append(",");
            sb.Append(" labelStyle : '" + AjaxUtils.JoinObjects(Enum.GetNames(labelStyle), ";") + "'");
            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Generate items for position drop-down
        /// </summary>
        private void GeneratePositionItems()
        {
            // window._ds_labelStyles carries the client id of LabelStyleOtherList and an array of
            // four entries, one per chart type group.
            StringBuilder sb = new StringBuilder();

            sb.Append("window._ds_labelStyles = { element:'" + LabelStyleOtherList.ClientID + "',");
            sb.Append(" data: new Array(");

            sb.Append(this.GeneratePositionItems(new SeriesChartType[] { 
                            SeriesChartType.Bar, SeriesChartType.StackedBar, SeriesChartType.StackedBar100, SeriesChartType.Gantt
                                           }, typeof(BarValueLabelDrawingStyle)));

            sb.Append(",");
            sb.Append(this.GeneratePositionItems(new SeriesChartType[] { 
                            SeriesChartType.Pie, SeriesChartType.Doughnut
                                           }, typeof(PieLabelStyle)));

            sb.Append(",");
            sb.Append(this.GeneratePositionItems(new SeriesChartType[] { 
                            SeriesChartType.Funnel
                                           }, typeof(FunnelLabelStyle)));

            sb.Append(",");
            // Pyramid reuses the FunnelLabelStyle names, matching the type ParseLabelStyle assigns
            // it.
            sb.Append(this.GeneratePositionItems(new SeriesChartType[] { 
                            SeriesChartType.Pyramid
                                           }, typeof(FunnelLabelStyle)));
            sb.Append(")};");

            // The script is sent through the chart's callback manager as "javascript" output.
            this.Chart.CallbackManager.AddCallbackOutput("javascript", sb.ToString());
        }

        /// <summary>
        /// Any chart type not listed keeps "LabelStyle" with LabelAlignmentAttribute.
        /// StackedColumn, StackedColumn100 and RangeColumn get an empty name and a null type, which
        /// makes ApplyChanges skip the style update.
        /// </summary>
        void ParseLabelStyle(out string labelStyleAttributeName, out Type labelStyleType)
        {
            Series series = this.GetChartSeries();

            labelStyleAttributeName = "LabelStyle";
            labelStyleType = typeof(LabelAlignmentAttribute);

            // Determine actual name of the label style attribute,
            // different chart types will use different labelstyle
            // attributes and use different types
            if (series.Type == SeriesChartType.Bar ||
                series.Type == SeriesChartType.StackedBar ||
                series.Type == SeriesChartType.StackedBar100 ||
                series.Type == SeriesChartType.Gantt)
            {
                labelStyleAttributeName = "BarLabelStyle";
                labelStyleType = typeof(BarValueLabelDrawingStyle);
                return;
            }
            else if (series.Type == SeriesChartType.Pie ||
                series.Type == SeriesChartType.Doughnut)
            {
                labelStyleAttributeName = "PieLabelStyle";
                labelStyleType = typeof(PieLabelStyle);
                return;
            }
            else if (series.Type == SeriesChartType.Funnel)
            {
                labelStyleAttributeName = "FunnelLabelStyle";
                labelStyleType = typeof(FunnelLabelStyle);
                return;
            }
            else if (series.Type == SeriesChartType.Pyramid)
            {
                labelStyleAttributeName = "PyramidLabelStyle";
                labelStyleType = typeof(FunnelLabelStyle);
                return;
            }
            else if (series.Type == SeriesChartType.StackedColumn ||
                series.Type == SeriesChartType.StackedColumn100 ||
                series.Type == SeriesChartType.RangeColumn)
            {
                labelStyleAttributeName = ""; // no labels position
                labelStyleType = null;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            Series series = this.GetChartSeries();

            // Setup the callbacks
            Angle.Chart = Chart;
            Color.Chart = Chart;
            Font.Chart = Chart;
            Precision.Chart = Chart;

            if (series != null)
            {
                // Smart-label support is judged from PageControl.GetChartSeriesType, while the
                // other settings are read from the series. For the listed types, SmartLabels is
                // shown unchecked and disabled.
                SeriesChartType seriesChartType = this.PageControl.GetChartSeriesType();
                bool enableSmartLabels = true;
                if (seriesChartType == SeriesChartType.Pie ||
                    seriesChartType == SeriesChartType.Doughnut ||
                    seriesChartType == SeriesChartType.FastLine ||
                    seriesChartType == SeriesChartType.FastPoint ||
                    seriesChartType == SeriesChartType.Funnel ||
                    seriesChartType == SeriesChartType.Gantt ||
                    seriesChartType == SeriesChartType.Kagi ||
                    seriesChartType == SeriesChartType.PointAndFigure ||
                    seriesChartType == SeriesChartType.Pyramid ||
                    seriesChartType == SeriesChartType.ThreeLineBreak)
                {
                    enableSmartLabels = false;
                }

                // Init controls
                this.ShowLabels.Checked = series.ShowLabelAsValue;

                // The onclick script passes disableElm the properties container id, the negated
                // checked state and a comma-separated id list. That list holds the ShowLabels id,
                // plus the SmartLabels id only when smart labels are unsupported. When checked,
                // the script then calls disableContrById on the angle value with the SmartLabels
                // state.
                string smartLabelsId = (enableSmartLabels) ? "" : "," + this.SmartLabels.ClientID;
                this.ShowLabels.Attributes["onclick"] = "Dundas_PP.disableElm('" + this.ChartProperties.ClientID +
                    "', !this.checked, '" + this.ShowLabels.ClientID + smartLabelsId + "'); if (this.checked) { Dundas_PP.disableContrById('" +
                    this.Angle.ClientID + "Value'," + this.SmartLabels.ClientID + ".checked)};";
                this.SmartLabels.Checked = (series.SmartLabels.Enabled) ? enableSmartLabels : false;
                this.SmartLabels.Attributes["onclick"] = "Dundas_PP.disableContrById('" +
                    this.Angle.ClientID + "Value', this.checked)";
                // SmartLabels is enabled only when labels are shown and the chart type supports
                // smart labels.
                this.SmartLabels.Enabled = (this.ShowLabels.Checked) ? enableSmartLabels : false;

                this.Angle.Value = series.FontAngle;
                // The angle can be edited only when labels are shown and smart labels are off, the
                // same rule the client scripts above apply.
                this.Angle.Enabled = this.ShowLabels.Checked && !this.SmartLabels.Checked;
                this.Color.Color = series.FontColor;
                this.Color.Enabled = this.ShowLabels.Checked;
                this.Font.DialogFont = series.Font;
                this.Font.Enabled = this.ShowLabels.Checked;

                // Determine actual name of the label style attribute,
                // different chart types will use different labelstyle
                // attributes and use different types
                string labelStyleAttributeName = "LabelStyle";
                // Same mapping as ParseLabelStyle. If the two drift apart, the page would display
                // one attribute while ApplyChanges writes another.
                Type labelStyleType = typeof(LabelAlignmentAttribute);
                if (series.Type == SeriesChartType.Bar ||
                    series.Type == SeriesChartType.StackedBar ||
                    series.Type == SeriesChartType.StackedBar100 ||
                    series.Type == SeriesChartType.Gantt)
                {
                    labelStyleAttributeName = "BarLabelStyle";
                    labelStyleType = typeof(BarValueLabelDrawingStyle);
                }
                else if (series.Type == SeriesChartType.Pie ||
                    series.Type == SeriesChartType.Doughnut)
                {
                    labelStyleAttributeName = "PieLabelStyle";
                    labelStyleType = typeof(PieLabelStyle);
                }
                else if (series.Type == SeriesChartType.Funnel)
                {
                    labelStyleAttributeName = "FunnelLabelStyle";
                    labelStyleType = typeof(FunnelLabelStyle);
                }
                else if (series.Type == SeriesChartType.Pyramid)
                {
                    labelStyleAttributeName = "PyramidLabelStyle";
                    labelStyleType = typeof(FunnelLabelStyle);
                }
                else if (series.Type == SeriesChartType.StackedColumn ||
                    series.Type == SeriesChartType.StackedColumn100 ||
                    series.Type == SeriesChartType.RangeColumn)
                {
                    labelStyleAttributeName = ""; // no labels position
                    labelStyleType = null;
                }

                // Show label Layout
                if (labelStyleAttributeName == "LabelStyle")
                {
                    // Get value
                    string curValue = series["LabelStyle"];
                    // These comparisons are case-sensitive, so a stored value in other casing
                    // falls through to LP_Auto, as does a missing attribute.
                    if (String.Compare(curValue, "Top") == 0)
                        LP_Top.Checked = true;
                    else if (String.Compare(curValue, "TopLeft") == 0)
                        LP_TopLeft.Checked = true;
                    else if (String.Compare(curValue, "TopRight") == 0)
                        LP_TopRight.Checked = true;
                    else if (String.Compare(curValue, "Bottom") == 0)
                        LP_Bottom.Checked = true;
                    else if (String.Compare(curValue, "BottomLeft") == 0)
                        LP_BottomLeft.Checked = true;
                    else if (String.Compare(curValue, "BottomRight") == 0)
                        LP_BottomRight.Checked = true;
                    else if (String.Compare(curValue, "Right") == 0)
                        LP_Right.Checked = true;
                    else if (String.Compare(curValue, "Left") == 0)
                        LP_Left.Checked = true;
                    else if (String.Compare(curValue, "Center") == 0)
                        LP_Center.Checked = true;
                    else
                        LP_Auto.Checked = true;

                    // Enable/disable controls
                    if (!this.ShowLabels.Checked)
                    {
                        // With labels hidden, every radio button inside LabelStylePos is disabled.
                        foreach (HtmlInputRadioButton radio in this.GetElementsByType(this.LabelStylePos.Controls, typeof(HtmlInputRadioButton)))
                            radio.Disabled = true;
                    }
                }
                else if (labelStyleAttributeName.Length > 0)
                {
                    // The list is rebuilt from the enum names on every render, so it always
                    // matches the current chart type.
                    this.LabelStyleOtherList.Items.Clear();
                    foreach (string value in Enum.GetNames(labelStyleType))
                        this.LabelStyleOtherList.Items.Add(value);

                    if (series.IsAttributeSet(labelStyleAttributeName))
                    {
                        // Get value
                        string curValue = series[labelStyleAttributeName];
                        // Matching ignores case. If nothing matches, the list keeps its default
                        // selection.
                        for (int i = 0; i < this.LabelStyleOtherList.Items.Count; i++)
                        {
                            if (String.Compare(curValue, this.LabelStyleOtherList.Items[i].Text, true) == 0)
                            {
                                this.LabelStyleOtherList.SelectedIndex = i;
                                break;
                            }
                        }
                    }

                    this.LabelStyleOtherList.Enabled = this.ShowLabels.Checked;
                }
                else
                {
                    // Disable controls
                    foreach (HtmlInputRadioButton radio in this.GetElementsByType(this.LabelStylePos.Controls, typeof(HtmlInputRadioButton)))
                        radio.Disabled = true;
                }

                // The position script is emitted on each pre-render that has a series.
                GeneratePositionItems();

                // At most one panel is visible: the radio panel for "LabelStyle", the list for
                // other styles, and neither for the types without positions.
                this.LabelStylePos.Visible = (labelStyleAttributeName == "LabelStyle");
                this.LabelStyleOtherPos.Visible = (labelStyleAttributeName != "LabelStyle" && labelStyleAttributeName != String.Empty);

                // Init format
                this.Format.Items.Clear();
                // The item values are the same letters ParseFormat accepts, so a selection posts
                // straight back as the format prefix.
                this.Format.Items.Add(new ListItem("NotSet", ""));
                this.Format.Items.Add(new ListItem("Currency", "C"));
                this.Format.Items.Add(new ListItem("Scientific", "E"));
                this.Format.Items.Add(new ListItem("Fixed-point", "F"));
                this.Format.Items.Add(new ListItem("General", "G"));
                this.Format.Items.Add(new ListItem("Number", "N"));
                this.Format.Items.Add(new ListItem("Percent", "P"));

                // Set initial format and precision
                string curFormat = series.LabelFormat.ToUpper();
                // Only 1 to 3 characters are decoded, i.e. a letter plus up to two digits. A
                // longer format such as "#,##0.00" shows NotSet with precision 0.
                if (curFormat.Length > 0 && curFormat.Length <= 3)
                {
                    // Get index
                    if (curFormat[0] == 'C')
                        this.Format.SelectedIndex = 1;
                    else if (curFormat[0] == 'E')
                        this.Format.SelectedIndex = 2;
                    else if (curFormat[0] == 'F')
                        this.Format.SelectedIndex = 3;
                    else if (curFormat[0] == 'G')
                        this.Format.SelectedIndex = 4;
                    else if (curFormat[0] == 'N')
                        this.Format.SelectedIndex = 5;
                    else if (curFormat[0] == 'P')
                        this.Format.SelectedIndex = 6;
                    else
                        this.Format.SelectedIndex = 0;

                    // Tag keeps the raw precision text, e.g. "N2" gives Tag "2" and Value 2. An
                    // unknown letter selects NotSet and leaves Precision untouched. A bare letter
                    // such as "C" makes double.Parse fail, and the empty catch keeps the previous
                    // Precision value.
                    Precision.Tag = curFormat.Substring(1);
                    if (this.Format.SelectedIndex != 0)
                    {
                        try
                        {
                            this.Precision.Value = double.Parse(curFormat.Substring(1));
                        }
                        catch { }
                    }
                }
                else
                {
                    this.Format.SelectedIndex = 0;
                    this.Precision.Value = 0;
                }

                this.Format.Enabled = this.ShowLabels.Checked;
                this.Precision.Enabled = this.ShowLabels.Checked;
            }
        }

        /// <summary>
        /// Uppercases first, so "n2" gives format "N". The 1 to 3 character rule matches
        /// OnPreRender. Precision is normalised through double.Parse, so "N02" yields "2". A letter
        /// outside C,E,F,G,N,P still has its digits parsed, with format left empty.
        /// </summary>
        void ParseFormat(string labelFormat, out string format, out string precision)
        {
            format = String.Empty;
            precision = String.Empty;

            string curFormat = labelFormat.ToUpper();
            if (curFormat.Length > 0 && curFormat.Length <= 3)
            {
                // Get index
                if ("C,E,F,G,N,P".IndexOf(curFormat[0]) != -1)
                    format = curFormat[0].ToString();

                try
                {
                    // Get custom precision
                    precision = double.Parse(curFormat.Substring(1)).ToString();
                }
                catch { }
            }
        }
    }
}
