/*
 * A property page that edits how chart series show their labels: visibility, smart labels, font
 * angle, color, font, number format and a per-chart-type style attribute. While rendering, it
 * picks one series from the chart context items and loads that series's settings into the page
 * controls. It also sends the style names for each chart-type family to the client through the
 * callback manager. When changes are applied, it walks the same context items and writes the
 * posted request values into every affected series through ApplySeriesSettings.
 * GetLabelStyleAttribute and OnPreRender map chart types to style attributes with the same rules,
 * so changes to one must be mirrored in the other.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
//----------------------------------------------------------------------------
//    	Label Style
//----------------------------------------------------------------------------
namespace ChartCommands
{
	/// <summary>
	/// Page state comes from ChartContextItems() on every call and is not cached, so each method
	/// sees the context as it stands at that moment.
	/// </summary>
	internal class SeriesLabelPage : ChartPropertyPage
	{
		/// <summary>
		/// Picks the series whose settings the page displays, or null when the chart has no series
		/// and no context item matches.
		/// </summary>
		private global::Dundas.Charting.WebControl.Series GetSelectedSeries()
		{
			global::Dundas.Charting.WebControl.Series series = null;
			// The chart's first series is the fallback, used when no context item is a series or a
			// chart area with an enabled series.
			if (this.ChartContextItems().Series.Count > 0)
			{
				series = this.ChartContextItems().Series[0];
			}
			// The first Series item ends the search. A ChartArea item only ends its inner loop, so
			// a later item can still replace the choice. For example, with the items [area A,
			// series S], S wins over the first enabled series in A.
			foreach (object o in this.ChartContextItems())
			{
				if (o is global::Dundas.Charting.WebControl.Series)
				{
					series = (global::Dundas.Charting.WebControl.Series)o;
					break;
				}
				if (o is global::Dundas.Charting.WebControl.ChartArea)
				{
					foreach (global::Dundas.Charting.WebControl.Series series2 in this.ChartContextItems().Series)
					{
						if (series2.Enabled && series2.ChartArea == ((global::Dundas.Charting.WebControl.ChartArea)o).Name)
						{
							series = series2;
							break;
						}
					}
				}
			}
			return series;
		}
		/// <summary>
		/// The page is offered when any context item is null, the chart itself, a series or a chart
		/// area, and hidden when there are no items or none of these.
		/// </summary>
		internal override bool IsVisible()
		{
			foreach (object o in this.ChartContextItems())
			{
				if ((((o == null || o is global::Dundas.Charting.WebControl.Chart) || o is global::Dundas.Charting.WebControl.Series) || o is global::Dundas.Charting.WebControl.ChartArea))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Apply property to a serie/chart area in the chart
		/// </summary>
		/// <param name="s">Series to apply</param>
		public void ApplySeriesSettings(global::Dundas.Charting.WebControl.Series s)
		{
			// The checkbox-style values count as on only when the posted value equals one decoded
			// token exactly. Any other value, including a missing one, turns the setting off.
			s.ShowLabelAsValue = (this.GetRequestValue(StringDecoder.Decode("ᒼᓑᓘᓠᒵᓊᓋᓎᓕᓜ")) == StringDecoder.Decode("ᓘᓗ"));
			s.SmartLabels.Enabled = (this.GetRequestValue(StringDecoder.Decode("ᒼᓖᓊᓛᓝᒵᓊᓋᓎᓕᓜ")) == StringDecoder.Decode("ᓘᓗ"));
			// The posted angle is read as a double and cast to int, which truncates toward zero.
			// For example, 45.9 becomes 45 and -30.5 becomes -30.
			s.FontAngle = (int)this.GetDoubleValue(StringDecoder.Decode("ᒪᓗᓐᓕᓎᒿᓊᓕᓞᓎ"));
            string attribName;
            Type attribType;
			// Chooses the attribute name and enum type from the type of the selected series, not
			// from s. The same style attribute is therefore written to every series this call
			// reaches.
			this.GetLabelStyleAttribute(out attribName, out attribType);
			if (attribName != string.Empty)
			{
				string value = string.Empty;
				// Every style attribute in the comma-separated decoded list is removed first, so a
				// series that changes chart family keeps only the one attribute written below.
				foreach (string key in StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎᒕᒫᓊᓛᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎᒕᒯᓞᓗᓗᓎᓕᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎᒕᒹᓢᓛᓊᓖᓒᓍᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ").Split(','))
				{
					s.DeleteAttribute(key);
				}
				// This name is the default from GetLabelStyleAttribute, paired with the alignment
				// attribute type. Its value comes from the radio-button request key and is skipped
				// when it equals a decoded sentinel value.
				if (attribName == StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ"))
				{
					value = this.GetRequestValue(StringDecoder.Decode("ᒵᒹᓈᒹᓕᓊᓌᓎᓖᓎᓗᓝ"));
					if (value != StringDecoder.Decode("ᒪᓞᓝᓘ"))
					{
						s.SetAttribute(attribName, value);
					}
				}
				else
				{
					// For the other chart families, the value comes from the style list's request
					// key. An empty post leaves the attribute deleted.
					value = this.GetRequestValue(StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎᒸᓝᓑᓎᓛᒵᓒᓜᓝ"));
					if (value != string.Empty)
					{
						s.SetAttribute(attribName, value);
					}
				}
			}
            {
                string oldFormat = this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓛᓖᓊᓝ"));
                this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎ"));
                {
                    string oldNameFormat = string.Empty;
                    {
                        string oldDigits = string.Empty;
                        // Splits the current LabelFormat into its letter and digits with
                        // ParseLabelFormat, so the posted format letter can be compared with the
                        // one already stored.
                        this.ParseLabelFormat(s.LabelFormat, out oldNameFormat, out oldDigits);
                        {
                            bool append = (this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎᒽᓊᓐ")) == StringDecoder.Decode("ᓂ"));
                            // A non-empty posted format replaces LabelFormat with the format plus
                            // the posted precision when its letter differs from the stored one, or
                            // when the append flag is set. Otherwise the stored format is kept.
                            // For example, with stored "N2", a post of "N" without the flag keeps
                            // "N2", while a post of "C" with precision "1" gives "C1". An empty
                            // post clears LabelFormat.
                            if (oldFormat != string.Empty)
                            {
                                if (oldFormat != oldNameFormat)
                                {
                                    s.LabelFormat = this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓛᓖᓊᓝ")) + this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎ"));
                                }
                                else if (append)
                                {
                                    s.LabelFormat = this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓛᓖᓊᓝ")) + this.GetRequestValue(StringDecoder.Decode("ᒹᓛᓎᓌᓒᓜᓒᓘᓗᒿᓊᓕᓞᓎ"));
                                }
                            }
                            else
                            {
                                s.LabelFormat = string.Empty;
                            }
                            // Color and font are parsed from posted strings by the editor helpers
                            // and written unconditionally, even when labels are switched off.
                            s.FontColor = DundasColorEditor.ParseColor(this.GetRequestValue(StringDecoder.Decode("ᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
                            s.Font = global::Dundas.Charting.WebControl.Ajax.DundasFontEditor.String2Font(this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒿᓊᓕᓞᓎ")));
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Apply label style modifications
		/// </summary>
		internal override void ApplyChanges()
		{
			// Base processing runs first, then each context item decides which series receive the
			// posted settings.
			base.ApplyChanges();
			foreach (object o in this.ChartContextItems())
			{
				// A chart area spreads the settings to each of its enabled series. Disabled series
				// in that area are left unchanged.
				if (o is global::Dundas.Charting.WebControl.ChartArea)
				{
					foreach (global::Dundas.Charting.WebControl.Series series in this.ChartContextItems().Series)
					{
						if (series.Enabled && series.ChartArea == ((global::Dundas.Charting.WebControl.ChartArea)o).Name)
						{
							this.ApplySeriesSettings(series);
						}
					}
				}
				else if (o is global::Dundas.Charting.WebControl.Series)
				{
					this.ApplySeriesSettings((global::Dundas.Charting.WebControl.Series)o);
				}
				else if (o is global::Dundas.Charting.WebControl.Chart || o == null)
				{
					foreach (global::Dundas.Charting.WebControl.Series o2 in this.ChartContextItems().Series)
					{
						this.ApplySeriesSettings(o2);
					}
					break;
				}
			}
		}
		/// <summary>
		/// Initialize the page caption and icon
		/// </summary>
		/// <param name="control">Hosting control</param>
		internal override void InitPage(global::Dundas.Charting.WebControl.Ajax.PropertyPagesClassControl control)
		{
			// The base page is initialized before the caption and icon are set. The icon URL is
			// resolved as a handler resource for the context chart.
			base.InitPage(control);
			this.CaptionValue = StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜ");
			this.ImageUrl = global::Dundas.Charting.WebControl.ChartHttpHandler.GetResourceUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓕᓊᓋᓎᓕᓜᓈᓙᓙᒗᓐᓒᓏ"), this.ChartContextItems().Chart);
		}
        /// <summary>
        /// Produces one client-side record. The record lists the chart types it covers and every
        /// name of the enum attribType, each set joined by a decoded separator and wrapped in
        /// decoded fragments.
        /// </summary>
        private string BuildLabelData(global::Dundas.Charting.WebControl.SeriesChartType[] stypes, Type attribType)
		{
            StringBuilder builder = new StringBuilder();
            builder.Append(StringDecoder.Decode("ᓤ"));
			builder.Append(StringDecoder.Decode("ᒉᓌᓑᓊᓛᓝᒽᓢᓙᓎᓜᒉᒣᒉᒐ") + ChartRenderingHelper.JoinValues(stypes, StringDecoder.Decode("ᒤ")) + StringDecoder.Decode("ᒐ"));
			builder.Append(StringDecoder.Decode("ᒕ"));
			builder.Append(StringDecoder.Decode("ᒉᓕᓊᓋᓎᓕᒼᓝᓢᓕᓎᒉᒣᒉᒐ") + ChartRenderingHelper.JoinValues((object[])Enum.GetNames(attribType), StringDecoder.Decode("ᒤ")) + StringDecoder.Decode("ᒐ"));
            builder.Append(StringDecoder.Decode("ᓦ"));
            return builder.ToString();
        }
		/// <summary>
		/// Builds a client script that binds the style-list control to an array of records, one per
		/// chart-type family, and hands it to the callback manager.
		/// </summary>
		private void RegisterLabelData()
		{
            StringBuilder builder = new StringBuilder();
            builder.Append(string.Concat(new string[]
			{
				StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗᓈᓍᓜᓈᓕᓊᓋᓎᓕᒼᓝᓢᓕᓎᓜᒉᒦᒉᓤᒉᓎᓕᓎᓖᓎᓗᓝᒣᒐ"),
				this.labelStyleList.ClientID,
				StringDecoder.Decode("ᒐᒕ")
			}));
			builder.Append(StringDecoder.Decode("ᒉᓍᓊᓝᓊᒣᒉᓗᓎᓠᒉᒪᓛᓛᓊᓢᒑ"));
            // The stringBuilder aliases all refer to the same builder, so every record is appended
            // to a single script.
            StringBuilder stringBuilder = builder;
			global::Dundas.Charting.WebControl.SeriesChartType[] stypes = new global::Dundas.Charting.WebControl.SeriesChartType[]
			{
				global::Dundas.Charting.WebControl.SeriesChartType.Bar,
				global::Dundas.Charting.WebControl.SeriesChartType.StackedBar,
				global::Dundas.Charting.WebControl.SeriesChartType.StackedBar100,
				global::Dundas.Charting.WebControl.SeriesChartType.Gantt
			};
			// Bar, stacked bar, 100% stacked bar and Gantt share the bar drawing style values,
			// matching the mapping in GetLabelStyleAttribute.
			stringBuilder.Append(this.BuildLabelData(stypes, typeof(global::Dundas.Charting.WebControl.ChartTypes.BarValueLabelDrawingStyle)));
			builder.Append(StringDecoder.Decode("ᒕ"));
			StringBuilder stringBuilder2 = builder;
			global::Dundas.Charting.WebControl.SeriesChartType[] stypes2 = new global::Dundas.Charting.WebControl.SeriesChartType[]
			{
				global::Dundas.Charting.WebControl.SeriesChartType.Pie,
				global::Dundas.Charting.WebControl.SeriesChartType.Doughnut
			};
			stringBuilder2.Append(this.BuildLabelData(stypes2, typeof(global::Dundas.Charting.WebControl.ChartTypes.PieLabelStyle)));
			builder.Append(StringDecoder.Decode("ᒕ"));
			StringBuilder stringBuilder3 = builder;
			global::Dundas.Charting.WebControl.SeriesChartType[] stypes3 = new global::Dundas.Charting.WebControl.SeriesChartType[]
			{
				global::Dundas.Charting.WebControl.SeriesChartType.Funnel
			};
			// Funnel and pyramid both list the funnel style names. Each is registered as a
			// separate record because they are stored under different attribute names.
			stringBuilder3.Append(this.BuildLabelData(stypes3, typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle)));
			builder.Append(StringDecoder.Decode("ᒕ"));
            StringBuilder stringBuilder4 = builder;
			global::Dundas.Charting.WebControl.SeriesChartType[] stypes4 = new global::Dundas.Charting.WebControl.SeriesChartType[]
			{
				global::Dundas.Charting.WebControl.SeriesChartType.Pyramid
			};
			stringBuilder4.Append(this.BuildLabelData(stypes4, typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle)));
            builder.Append(StringDecoder.Decode("ᒒᓦᒤ"));
			// The finished script is queued under a decoded output key so the client can refresh
			// the style list without reloading the page.
			this.ChartContextItems().CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ"), builder.ToString());
		}
		/// <summary>
		/// Maps the selected series's chart type to the attribute that stores its label style, and
		/// to the enum that lists the allowed values. Bar-like types, pie/doughnut, funnel and
		/// pyramid each get their own attribute, and any other type keeps the alignment default.
		/// </summary>
		private void GetLabelStyleAttribute(out string attribName, out Type attribType)
		{
			global::Dundas.Charting.WebControl.Series series = this.GetSelectedSeries();
			attribName = StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
			attribType = typeof(global::Dundas.Charting.WebControl.Utilities.LabelAlignmentAttribute);
			if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Bar || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedBar || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedBar100 || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Gantt)
			{
				attribName = StringDecoder.Decode("ᒫᓊᓛᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
				attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.BarValueLabelDrawingStyle);
				return;
			}
			if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Pie || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Doughnut)
			{
				attribName = StringDecoder.Decode("ᒹᓒᓎᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
				attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.PieLabelStyle);
				return;
			}
			if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Funnel)
			{
				attribName = StringDecoder.Decode("ᒯᓞᓗᓗᓎᓕᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
				attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle);
				return;
			}
			if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Pyramid)
			{
				attribName = StringDecoder.Decode("ᒹᓢᓛᓊᓖᓒᓍᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
				attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle);
				return;
			}
			// Stacked and range column types get a null type and a separate decoded name instead
			// of the default. ApplySeriesSettings tests that name against string.Empty before
			// writing any attribute.
			if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedColumn || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedColumn100 || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.RangeColumn)
			{
				attribName = StringDecoder.Decode("");
				attribType = null;
			}
		}
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Editors are bound to the chart context before the null check, so they have a chart
            // even when no series is selected.
            global::Dundas.Charting.WebControl.Series series = this.GetSelectedSeries();
            this.fontAngleEditor.Chart = this.ChartContextItems();
            this.fontColorEditor.Chart(this.ChartContextItems());
            this.fontEditor.Chart = this.ChartContextItems();
            this.formatDigitsEditor.Chart = this.ChartContextItems();
            if (series != null)
            {
                global::Dundas.Charting.WebControl.SeriesChartType schartType = this.ChartContextItems().GetChartSeriesType();
                bool isValueType = true;
                // For these chart types the value-based options do not apply: smart labels are
                // unchecked and disabled, and the show-labels click script also names the
                // smart-labels checkbox.
                if (schartType == global::Dundas.Charting.WebControl.SeriesChartType.Pie || schartType == global::Dundas.Charting.WebControl.SeriesChartType.Doughnut || schartType == global::Dundas.Charting.WebControl.SeriesChartType.FastLine || schartType == global::Dundas.Charting.WebControl.SeriesChartType.FastPoint || schartType == global::Dundas.Charting.WebControl.SeriesChartType.Funnel || schartType == global::Dundas.Charting.WebControl.SeriesChartType.Gantt || schartType == global::Dundas.Charting.WebControl.SeriesChartType.Kagi || schartType == global::Dundas.Charting.WebControl.SeriesChartType.PointAndFigure || schartType == global::Dundas.Charting.WebControl.SeriesChartType.Pyramid || schartType == global::Dundas.Charting.WebControl.SeriesChartType.ThreeLineBreak)
                {
                    isValueType = false;
                }
                this.showLabelsCheckBox.Checked = series.ShowLabelAsValue;
                string infoStyle = isValueType ? StringDecoder.Decode("") : string.Concat(StringDecoder.Decode("ᒕ"), this.smartLabelsCheckBox.ClientID);
                // The show-labels click handler is assembled from decoded script fragments and
                // control client IDs. It toggles the options container on the client and enables
                // or disables the font angle editor according to the smart-labels state.
                this.showLabelsCheckBox.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = string.Concat(new string[]
    			{
    				StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓍᓒᓜᓊᓋᓕᓎᒮᓕᓖᒑᒐ"),
    				this.labelOptionsContainer.ClientID,
    				StringDecoder.Decode("ᒐᒕᒉᒊᓝᓑᓒᓜᒗᓌᓑᓎᓌᓔᓎᓍᒕᒉᒐ"),
    				this.showLabelsCheckBox.ClientID,
    				infoStyle,
    				StringDecoder.Decode("ᒐᒒᒤᒉᓒᓏᒉᒑᓝᓑᓒᓜᒗᓌᓑᓎᓌᓔᓎᓍᒒᒉᓤᒉᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓍᓒᓜᓊᓋᓕᓎᒬᓘᓗᓝᓛᒫᓢᒲᓍᒑᒐ"),
    				this.fontAngleEditor.ClientID,
    				StringDecoder.Decode("ᒿᓊᓕᓞᓎᒐᒕ"),
    				this.smartLabelsCheckBox.ClientID,
    				StringDecoder.Decode("ᒗᓌᓑᓎᓌᓔᓎᓍᒒᓦᒤ")
    			});
                this.smartLabelsCheckBox.Checked = (series.SmartLabels.Enabled && isValueType);
                // Checking smart labels disables the font angle editor on the client. This matches
                // the server rule below, where the angle is editable only when labels are on and
                // smart labels are off.
                this.smartLabelsCheckBox.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓍᓒᓜᓊᓋᓕᓎᒬᓘᓗᓝᓛᒫᓢᒲᓍᒑᒐ") + this.fontAngleEditor.ClientID + StringDecoder.Decode("ᒿᓊᓕᓞᓎᒐᒕᒉᓝᓑᓒᓜᒗᓌᓑᓎᓌᓔᓎᓍᒒ");
                this.smartLabelsCheckBox.Enabled = (this.showLabelsCheckBox.Checked && isValueType);
                this.fontAngleEditor.Value = series.FontAngle;
                this.fontAngleEditor.Enabled = (this.showLabelsCheckBox.Checked && !this.smartLabelsCheckBox.Checked);
                this.fontColorEditor.Color(series.FontColor);
                this.fontColorEditor.Enabled = this.showLabelsCheckBox.Checked;
                this.fontEditor.DialogFont = series.Font;
                this.fontEditor.Enabled = this.showLabelsCheckBox.Checked;
                string attribName = StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
                Type attribType = typeof(global::Dundas.Charting.WebControl.Utilities.LabelAlignmentAttribute);
                // Repeats the chart-type mapping of GetLabelStyleAttribute for the series chosen
                // here. Keep the two lists in step.
                if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Bar || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedBar || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedBar100 || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Gantt)
                {
                    attribName = StringDecoder.Decode("ᒫᓊᓛᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
                    attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.BarValueLabelDrawingStyle);
                }
                else if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Pie || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Doughnut)
                {
                    attribName = StringDecoder.Decode("ᒹᓒᓎᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
                    attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.PieLabelStyle);
                }
                else if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Funnel)
                {
                    attribName = StringDecoder.Decode("ᒯᓞᓗᓗᓎᓕᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
                    attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle);
                }
                else if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.Pyramid)
                {
                    attribName = StringDecoder.Decode("ᒹᓢᓛᓊᓖᓒᓍᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ");
                    attribType = typeof(global::Dundas.Charting.WebControl.ChartTypes.FunnelLabelStyle);
                }
                else if (series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedColumn || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.StackedColumn100 || series.Type == global::Dundas.Charting.WebControl.SeriesChartType.RangeColumn)
                {
                    attribName = StringDecoder.Decode("");
                    attribType = null;
                }
                if (attribName == StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ"))
                {
                    // The stored alignment value is matched case-sensitively against nine decoded
                    // position names. Any other value, including an unset attribute, selects the
                    // default position button.
                    string labelStyle = series[StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")];
                    if (string.Compare(labelStyle, StringDecoder.Decode("ᒽᓘᓙ")) == 0)
                    {
                        this.positionRadioButton1.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒽᓘᓙᒵᓎᓏᓝ")) == 0)
                    {
                        this.positionRadioButton2.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒽᓘᓙᒻᓒᓐᓑᓝ")) == 0)
                    {
                        this.positionRadioButton3.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒫᓘᓝᓝᓘᓖ")) == 0)
                    {
                        this.positionRadioButton4.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒫᓘᓝᓝᓘᓖᒵᓎᓏᓝ")) == 0)
                    {
                        this.positionRadioButton5.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒫᓘᓝᓝᓘᓖᒻᓒᓐᓑᓝ")) == 0)
                    {
                        this.positionRadioButton6.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒻᓒᓐᓑᓝ")) == 0)
                    {
                        this.positionRadioButton7.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒵᓎᓏᓝ")) == 0)
                    {
                        this.positionRadioButton8.Checked = true;
                    }
                    else if (string.Compare(labelStyle, StringDecoder.Decode("ᒬᓎᓗᓝᓎᓛ")) == 0)
                    {
                        this.positionRadioButton9.Checked = true;
                    }
                    else
                    {
                        this.defaultPositionRadioButton.Checked = true;
                    }
                    // With labels hidden, the position radio buttons are rendered disabled. The
                    // values are still posted back through the request.
                    if (!this.showLabelsCheckBox.Checked)
                    {
                        foreach (HtmlInputRadioButton radioButton in base.FindControls(this.labelPositionPanel.Controls, typeof(HtmlInputRadioButton)))
                        {
                            radioButton.Disabled = true;
                        }
                    }
                }
                else if (attribName.Length > 0)
                {
                    // The list is refilled from the enum names on every render, so its items
                    // always match the style type of the current series.
                    this.labelStyleList.Items.Clear();
                    foreach (string itemValue in Enum.GetNames(attribType))
                    {
                        this.labelStyleList.Items.Add(itemValue);
                    }
                    if (series.IsAttributeSet(attribName))
                    {
                        string value = series[attribName];
                        for (int i = 0; i < this.labelStyleList.Items.Count; i++)
                        {
                            // The stored attribute is matched without regard to case. If no item
                            // matches, the list's selection is left as it was.
                            if (string.Compare(value, this.labelStyleList.Items[i].Text, true) == 0)
                            {
                                this.labelStyleList.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    this.labelStyleList.Enabled = this.showLabelsCheckBox.Checked;
                }
                else
                {
                    // Chart types with no style attribute still render the position panel's radio
                    // buttons, but disabled, and the panel is hidden just below.
                    foreach (HtmlInputRadioButton radioButton in base.FindControls(this.labelPositionPanel.Controls, typeof(HtmlInputRadioButton)))
                    {
                        radioButton.Disabled = true;
                    }
                }
                // The client style data is registered on every render that has a selected series,
                // whatever its chart type.
                this.RegisterLabelData();
                this.labelPositionPanel.Visible = (attribName == StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ"));
                this.labelStyleTable.Visible = (attribName != StringDecoder.Decode("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ") && attribName != string.Empty);
                this.formatList.Items.Clear();
                // Item values are the standard numeric format letters, with one item for no
                // format. The selection below relies on this order: index 1 is C, then E, F, G, N
                // and P at indexes 2 through 6.
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ"), StringDecoder.Decode("")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓌᓢ"), StringDecoder.Decode("ᒬ")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒼᓌᓒᓎᓗᓝᓒᓏᓒᓌ"), StringDecoder.Decode("ᒮ")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒯᓒᓡᓎᓍᒖᓙᓘᓒᓗᓝ"), StringDecoder.Decode("ᒯ")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒰᓎᓗᓎᓛᓊᓕ"), StringDecoder.Decode("ᒰ")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒷᓞᓖᓋᓎᓛ"), StringDecoder.Decode("ᒷ")));
                this.formatList.Items.Add(new ListItem(StringDecoder.Decode("ᒹᓎᓛᓌᓎᓗᓝ"), StringDecoder.Decode("ᒹ")));
                {
                    string format = series.LabelFormat.ToUpper();
                    // Only formats of 1 to 3 characters are treated as a letter plus optional
                    // digits. For example, "p1" becomes "P1", selects index 6 and sets the digits
                    // editor to 1. Longer formats such as "#,##0.00" fall back to index 0 with 0
                    // digits.
                    if (format.Length > 0 && format.Length <= 3)
                    {
                        if (format[0] == 'C')
                        {
                            this.formatList.SelectedIndex = 1;
                        }
                        else if (format[0] == 'E')
                        {
                            this.formatList.SelectedIndex = 2;
                        }
                        else if (format[0] == 'F')
                        {
                            this.formatList.SelectedIndex = 3;
                        }
                        else if (format[0] == 'G')
                        {
                            this.formatList.SelectedIndex = 4;
                        }
                        else if (format[0] == 'N')
                        {
                            this.formatList.SelectedIndex = 5;
                        }
                        else if (format[0] == 'P')
                        {
                            this.formatList.SelectedIndex = 6;
                        }
                        else
                        {
                            this.formatList.SelectedIndex = 0;
                        }
                        // Whatever follows the letter is kept in Tag, even when it is not a
                        // number.
                        this.formatDigitsEditor.Tag = format.Substring(1);
                        if (this.formatList.SelectedIndex != 0)
                        {
                            // The digits are parsed only when a letter was recognized. A bare
                            // letter such as "C" gives an empty remainder, the parse throws, and
                            // the catch leaves the editor's previous value in place.
                            try
                            {
                                this.formatDigitsEditor.Value = double.Parse(format.Substring(1));
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        this.formatList.SelectedIndex = 0;
                        this.formatDigitsEditor.Value = 0d;
                    }
                    this.formatList.Enabled = this.showLabelsCheckBox.Checked;
                    this.formatDigitsEditor.Enabled = this.showLabelsCheckBox.Checked;
                }
            }
        }
		/// <summary>
		/// Splits a short format string into an upper-case letter and its digit count. Both outputs
		/// are empty unless the input is 1 to 3 characters long.
		/// </summary>
		private void ParseLabelFormat(string format, out string nameFrm, out string digitsFrm)
		{
			nameFrm = string.Empty;
			digitsFrm = string.Empty;
			string text = format.ToUpper();
			if (text.Length > 0 && text.Length <= 3)
			{
				// The letter is kept only if it appears in a decoded list of allowed letters.
				// Otherwise nameFrm stays empty, so ApplySeriesSettings sees any non-empty posted
				// format as a change.
				if (StringDecoder.Decode("ᒬᒕᒮᒕᒯᒕᒰᒕᒷᒕᒹ").IndexOf(text[0]) != -1)
				{
					nameFrm = text[0].ToString();
				}
				// The digits are normalized by parsing and printing them, so "N02" yields "2".
				// Input with nothing or non-numbers after the letter leaves digitsFrm empty.
				try
				{
					digitsFrm = double.Parse(text.Substring(1)).ToString();
				}
				catch { }
			}
		}
	}
}
