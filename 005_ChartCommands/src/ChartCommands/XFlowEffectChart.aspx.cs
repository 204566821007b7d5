/*
 * Runs a chart properties page that copies chart state into its controls before rendering and
 * writes posted values back into the chart on postback. OnPreRender fills the palette list and the
 * chart-type list from the chart's UI commands, stores the three appearance strings in the
 * appearanceState hidden field, and primes the title text box, alignment radio button, font editor
 * and color picker from the first title. ApplyChanges reads that hidden field back through
 * DecodeAppearanceState, applies a posted palette or restores the cached appearance, and saves
 * selected state to serializerStream. It then runs the chosen chart-type command and updates or
 * adds the first title. EncodeAppearanceState and DecodeAppearanceState must keep the same format,
 * since the hidden field carries appearance values from the render pass to the postback.
 */
namespace ChartCommands {
    using Dundas.Charting.WebControl;
    using Dundas.Charting.WebControl.ChartTypes;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    
    
    ///  <summary>
    ///  Chart properties page with appearance, chart type and title settings.
    /// </summary>
    internal class ChartPropertiesPage : ChartPropertyPageBase  {
        
        /// <summary>
        /// Set only in ApplyChanges, when the posted palette-type value equals a decoded marker;
        /// nothing in this class sets it back to false, and IsCustomAppearance reports it.
        /// </summary>
        private bool m_isChartAppearanceOverridden;

        protected void OnPageLoad(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// Hides the base member of the same name, so calls made through this type return
        /// SeriesChartType.Line; the rest of the class casts to PropertyPageBase2 to reach the base
        /// version and its chart object.
        /// </summary>
        internal new SeriesChartType ChartContextItems() {
            return SeriesChartType.Line;
        }
        
        internal bool ShouldSkipAppearance() {
            return false;
        }

        /// <summary>
        /// Scans the items enumerated from the base ChartContextItems() and returns at the first
        /// Title. OnPreRender uses a true result to hide the color picker and font editor rows.
        /// </summary>
        private bool ContainsTitleTypeObject() {
            foreach (object o in ((PropertyPageBase2)this).ChartContextItems()) {
                if (o is Title) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Initialize the property control
        /// </summary>
        internal override void InitPage(Dundas.Charting.WebControl.Ajax.PropertyPagesClassControl control) {
            base.InitPage(control);
            // Caption and image of the page
            CaptionValue = StringDecoder.Decode("ᒬᓑᓊᓛᓝ");
            // The image URL comes from the chart HTTP handler, built from a decoded resource path
            // and the Chart of the base context items.
            ImageUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓌᓑᓊᓛᓝᓈᓙᓙᒗᓐᓒᓏ"), ((PropertyPageBase2)this).ChartContextItems().Chart);
        }
        
        internal bool IsCustomAppearance() {
            // Return true if custom appearance was selected
            return this.m_isChartAppearanceOverridden;
        }
        
        /// <summary>
        /// Combines the two specified values into one key.
        /// </summary>
        /// <param name="valuePrefix">The specified value prefix.</param>
        /// <param name="currentValue">The value appended to the prefix.</param>
        /// <returns>The combined key.</returns>
        string GetModifiedStringValue(string valuePrefix, string currentValue) {
            // If the value ends with the first decoded suffix, it becomes one of two decoded
            // words, depending on whether valuePrefix occurs in a decoded reference string.
            // String.IndexOf returns 0 for an empty prefix, so an empty prefix takes the first
            // branch, and a null currentValue throws at EndsWith.
            if (currentValue.EndsWith(StringDecoder.Decode("ᒵᓎᓏᓝ"))) {
                currentValue = StringDecoder.Decode("ᒵᓎᓏᓝᒕᒻᓒᓐᓑᓝ").IndexOf(valuePrefix) != -1 ? StringDecoder.Decode("ᒽᓘᓙ") : StringDecoder.Decode("ᒵᓎᓏᓝ");
            }
            // These checks run in sequence on the possibly replaced value, so a word produced by
            // an earlier step is tested again by the later steps.
            if (currentValue.EndsWith(StringDecoder.Decode("ᒻᓒᓐᓑᓝ"))) {
                currentValue = StringDecoder.Decode("ᒵᓎᓏᓝᒕᒻᓒᓐᓑᓝ").IndexOf(valuePrefix) != -1 ? StringDecoder.Decode("ᒫᓘᓝᓝᓘᓖ") : StringDecoder.Decode("ᒻᓒᓐᓑᓝ");
            }
            if (currentValue.EndsWith(StringDecoder.Decode("ᒬᓎᓗᓝᓎᓛ"))) {
                currentValue = StringDecoder.Decode("ᒬᓎᓗᓝᓎᓛ");
            }
            // The key is the prefix, then a one-character decoded separator, then the adjusted
            // value.
            return valuePrefix + StringDecoder.Decode("ᓈ") + currentValue;
        }
        
        /// <summary>
        /// Write changes back into the chart object.
        /// </summary>
        internal override void ApplyChanges() {
            // The base changes are applied first; every step below then overwrites chart settings
            // with values read from the request.
            base.ApplyChanges();
            
            System.Web.HttpRequest Request = System.Web.HttpContext.Current.Request;
            // This is the hidden field written by OnPreRender. DecodeAppearanceState turns a null
            // or short value into null entries, but a part that is not valid Base64 makes
            // Convert.FromBase64String throw.
            string chartAppStyleValue = this.GetRequestValue(StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"));
            
            // Restore ChartAppearance cached information from the hidden field.
            System.Web.UI.Triplet appearanceCache = DecodeAppearanceState(chartAppStyleValue);
            
            // Check what type of appearance was selected
            if (this.GetRequestValue(StringDecoder.Decode("ᒹᓊᓕᓎᓝᓝᓎᒽᓊᓐ")) == StringDecoder.Decode("ᓂ")) {
                // User selected custom appearance
                this.m_isChartAppearanceOverridden = true;
                ((PropertyPageBase2)this).ChartContextItems().CustomAppearance = string.Empty;
                ((PropertyPageBase2)this).ChartContextItems().CustomAppearanceContent = string.Empty;
            }
            else {
                // Restore or keep old values
                ((PropertyPageBase2)this).ChartContextItems().CustomAppearance = ((string)(appearanceCache.Second));
                ((PropertyPageBase2)this).ChartContextItems().CustomAppearanceContent = ((string)(appearanceCache.Third));
            }

            // Set ChartAppearance from the selected palette or from the cached value
            string paletteValue = this.GetRequestValue(StringDecoder.Decode("ᒹᓊᓕᓎᓝᓝᓎᒿᓊᓕᓞᓎ"));
            // A posted palette is applied only when it is non-empty and differs from the string
            // form of the current Palette. Otherwise the appearance name cached in the hidden
            // field is restored and applied again if it is non-empty. In both paths, Enum.Parse
            // throws if the name is not a ChartAppearanceStyle member.
            if (!string.IsNullOrEmpty(paletteValue) && paletteValue != ((PropertyPageBase2)this).ChartContextItems().Palette.ToString()) {
                ChartThemes.ApplyAppearance(((PropertyPageBase2)this).ChartContextItems(), ((Dundas.Charting.WebControl.Commands.ChartAppearanceStyle)(System.Enum.Parse(typeof(Dundas.Charting.WebControl.Commands.ChartAppearanceStyle), paletteValue))));
            }
            else {
                ((PropertyPageBase2)this).ChartContextItems().ChartAppearance = ((string)(appearanceCache.First));
                if (!string.IsNullOrEmpty(((PropertyPageBase2)this).ChartContextItems().ChartAppearance)) {
                    ChartThemes.ApplyAppearance(((PropertyPageBase2)this).ChartContextItems(), ((Dundas.Charting.WebControl.Commands.ChartAppearanceStyle)(System.Enum.Parse(typeof(Dundas.Charting.WebControl.Commands.ChartAppearanceStyle), ((PropertyPageBase2)this).ChartContextItems().ChartAppearance))));
                }
            }
            
            // Save state to the memory stream
            ((PropertyPageBase2)this).ChartContextItems().Serializer.SerializableContent = StringDecoder.Decode("ᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒬᓘᓕᓘᓛᒕᒉᒬᓑᓊᓛᓝᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒓᒕᒉᒬᓑᓊᓛᓝᒗᒫᓊᓌᓔᒱᓊᓝᓌᓑᒕᒉᒽᓒᓝᓕᓎᒗᒬᓘᓕᓘᓛᒕᒉᒽᓒᓝᓕᓎᒗᒯᓘᓗᓝ");
            ((PropertyPageBase2)this).ChartContextItems().Serializer.NonSerializableContent = string.Empty;
            ((PropertyPageBase2)this).ChartContextItems().Serializer.Save(this.serializerStream);

            // The chart-type command is looked up by the posted name and runs only when at least
            // one series exists; a null lookup result is skipped, so an unknown name leaves the
            // series unchanged.
            string commandStringValue = this.GetRequestValue(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎᒿᓊᓕᓞᓎ"));
            if (!string.IsNullOrEmpty(commandStringValue) && ((PropertyPageBase2)this).ChartContextItems().Series.Count > 0) {
                // Get chart command based on applied name
                Command cmd = ((PropertyPageBase2)this).ChartContextItems().UI.Commands.FindCommand(commandStringValue);
                if (cmd != null) {
                    // Execute command to set chart type
                    cmd.Execute(((PropertyPageBase2)this).ChartContextItems());
                }
            }
            
            // Set chart title
            if (((PropertyPageBase2)this).ChartContextItems().Titles.Count > 0) {
                ((PropertyPageBase2)this).ChartContextItems().Titles[0].Text = this.GetRequestValue(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓒᓝᓕᓎ"));
            }
            else {
                ((PropertyPageBase2)this).ChartContextItems().Titles.Add(this.GetRequestValue(StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓒᓝᓕᓎ")));
            }
            
            // Works on the first title, which the step above either retitled or tried to add when
            // the collection was empty.
            if (((PropertyPageBase2)this).ChartContextItems().Titles.Count > 0) {
                Title title = ((PropertyPageBase2)this).ChartContextItems().Titles[0];
                
                // Check alignment radio group
                string outTitlePositionAlign = this.GetRequestValue(StringDecoder.Decode("ᓈᓙᓕᓊᓌᓎᓖᓎᓗᓝᓈ"));
                if (!string.IsNullOrEmpty(outTitlePositionAlign)) {
                    // The first three characters of the posted alignment value are dropped and the
                    // rest is split on underscores. For example, abcD_E yields the parts D and E.
                    // A value shorter than three characters makes Substring throw.
                    // ParseDockingAlignment turns the parts into docking and alignment.
                    string[] parseValues = outTitlePositionAlign.Substring(3).Split(new char[] {
                                '_'});
                    // Position.Auto is switched on before the parsed docking and alignment are
                    // assigned to the title.
                    title.Position.Auto = true;
                    Docking dock;
                    ContentAlignment align;
                    ChartRenderingHelper.ParseDockingAlignment(parseValues, out dock, out align);
                    title.Docking = dock;
                    title.Alignment = align;
                }
                
                // Check font changes
                if (this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒽᓢᓙᓎᒿᓊᓕᓞᓎ")) != string.Empty) {
                    // The font and color are replaced only when their posted values are not the
                    // empty string; otherwise the title keeps its current settings.
                    title.Font = Dundas.Charting.WebControl.Ajax.DundasFontEditor.String2Font(this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒽᓢᓙᓎᒿᓊᓕᓞᓎ")));
                }
                
                // Check color changes
                if (this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")) != string.Empty) {
                    title.Color = DundasColorEditor.ParseColor(this.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
                }
                                
                // An empty title color, whether kept from the chart or produced by parsing, is
                // replaced by black. OnPreRender skips both black and empty when priming the color
                // picker.
                if (title.Color == Color.Empty) {
                    title.Color = Color.Black;
                }
            }
        }
        
        protected override void OnPreRender(System.EventArgs e) {
            base.OnPreRender(e);

            // (1) Initialize the palette list
            this.chartTypeList.ImageUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓝᓋᓍᓘᓠᓗᒗᓐᓒᓏ"), ((PropertyPageBase2)this).ChartContextItems());
            this.chartTypeList.Width = new Unit(130.0, UnitType.Pixel);
            this.chartTypeList.SelectedIcon = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl(StringDecoder.Decode("ᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒪᓓᓊᓡᒗᒲᓖᓊᓐᓎᓜᒣᒣᓎᓖᓙᓝᓢᒚᒟᓡᒚᒟᓋᒗᓐᓒᓏ"), ((PropertyPageBase2)this).ChartContextItems());
            this.chartTypeList.SelectedText = ((PropertyPageBase2)this).ChartContextItems().UI.LocalizationManager.GetString(this.chartTypeList, StringDecoder.Decode("ᒬᓞᓛᓛᓎᓗᓝ"));
            // An empty SelectedValue marks the placeholder entry added next, which stays selected
            // unless a palette item below matches chartPalette.
            this.chartTypeList.SelectedValue = String.Empty;
            // Add the current selection to the list
            this.chartTypeList.Values.Add(new ImageLinkItem(this.chartTypeList.SelectedText, this.chartTypeList.SelectedValue, this.chartTypeList.SelectedIcon));
            
            Command applyPalCmd;
            string chartPalette = string.Empty;
            // The current appearance name is used for matching only when no custom appearance is
            // set; otherwise chartPalette stays empty.
            if (string.IsNullOrEmpty(((PropertyPageBase2)this).ChartContextItems().CustomAppearance)) {
                chartPalette = ((PropertyPageBase2)this).ChartContextItems().ChartAppearance;
            }
            
            // Add some needed state to the hidden field
            Triplet data = new Triplet();
            // All three appearance strings are captured before the lists are built and encoded
            // into the hidden field that ApplyChanges decodes on postback.
            data.First = ((PropertyPageBase2)this).ChartContextItems().ChartAppearance;
            data.Second = ((PropertyPageBase2)this).ChartContextItems().CustomAppearance;
            data.Third = ((PropertyPageBase2)this).ChartContextItems().CustomAppearanceContent;
            this.appearanceState.Value = EncodeAppearanceState(data);
            
            // Get list of all appearance commands
            Command appCommand = ((PropertyPageBase2)this).ChartContextItems().UI.Commands.FindCommand(ChartCommandType.SelectPaletteGroup);
            
            ImageLinkItem appItem;
            foreach (Command subCommand in appCommand.SubCommands) {
                if (subCommand.CommandType != ChartCommandType.SelectPaletteDefault) {
                    // Every palette sub-command except the default becomes an item. The item's
                    // value is the command name with a decoded prefix removed, and its image comes
                    // from the handler's command URL.
                    appItem = new ImageLinkItem(subCommand.Text, subCommand.Name.Replace(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒹᓊᓕᓎᓝᓝᓎ"), ""), Dundas.Charting.WebControl.ChartHttpHandler.GetChartCommandUrl(subCommand));
                    
                    // Store localized text
                    appItem.Text = ((PropertyPageBase2)this).ChartContextItems().UI.LocalizationManager.GetString(this.chartTypeList, appItem.Text);
                    appItem.Flagged = true;
                    
                    // Add item to the appearance list
                    this.chartTypeList.Values.Add(appItem);
                    // An item matches when its localized text, with a decoded character removed,
                    // equals chartPalette. The loop keeps going after a match, so when several
                    // items match, the last one stays selected.
                    if (appItem.Text.Replace(StringDecoder.Decode("ᒉ"), "") == chartPalette) {
                        this.chartTypeList.SelectedIcon = appItem.ImageUrl;
                        this.chartTypeList.SelectedText = appItem.Text;
                        this.chartTypeList.SelectedValue = appItem.Value;
                    }
                }
            }
            // (2) Initialize Chart Types list
            // Get series chart type a series use
            
            {
                // This decoded name is the chart type used when the chart has no series.
                string chartType = StringDecoder.Decode("ᒬᓘᓕᓞᓖᓗ");
                // Try to get current chart type
                if (((PropertyPageBase2)this).ChartContextItems().Series.Count > 0) {
                    Series series = ((PropertyPageBase2)this).ChartContextItems().Series[0];
                    if (((PropertyPageBase2)this).ChartContextItems() != null) {
				        // If the enumerated items include a Series, the first one found replaces
				        // Series[0] as the source of the chart type.
				        foreach (object control in ((PropertyPageBase2)this).ChartContextItems()) { 
					        if (control is Series) {
						        series = ((Series)(control));
						        break;
					        }
				        }
			        }
			        
                    chartType = series.ChartType;
                }
                
                // A type name that starts with a decoded four-character prefix is rearranged:
                // Substring(4) drops the prefix and a decoded three-character suffix is appended.
                // For example, a name PPPPRest becomes Rest plus the suffix.
                if (chartType.StartsWith(StringDecoder.Decode("ᒚᒙᒙᒎ"))) {
                    chartType = chartType.Substring(4) + StringDecoder.Decode("ᒚᒙᒙ");
                }
                
                // Find a Command that matches chart type
                applyPalCmd = ((PropertyPageBase2)this).ChartContextItems().UI.Commands.FindCommand(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒬᓑᓊᓛᓝ") + chartType);
                
                // When no command is found by name, the commands are searched by Text using the
                // same decoded prefix. A match also takes its icon from a 16x16 image built from
                // the chart type registry.
                if (applyPalCmd == null) {
                    foreach (Command command1 in ((PropertyPageBase2)this).ChartContextItems().UI.Commands) {
                        if (command1.Text == (StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒬᓑᓊᓛᓝ") + chartType)) {
                            applyPalCmd = command1;
                            
                            // Try to get item image for series
                            this.chartGroupList.SelectedIcon = this.GetChartTypeImageSource(chartType, 16, 16);
                            this.chartGroupList.SelectedText = chartType;
                            break;
                        }
                    }
                }
                else {
                    // Set selected item properties
                    this.chartGroupList.SelectedIcon = Dundas.Charting.WebControl.ChartHttpHandler.GetChartCommandUrl(applyPalCmd);
                    // A command found by name supplies the icon URL and text directly.
                    this.chartGroupList.SelectedText = applyPalCmd.Text;
                }
                
                // SelectedText is localized in both paths. When nothing matched, the text is not
                // set here and the selected value is empty.
                this.chartGroupList.SelectedText = ((PropertyPageBase2)this).ChartContextItems().UI.LocalizationManager.GetString(this.chartGroupList, this.chartGroupList.SelectedText);
                this.chartGroupList.SelectedValue = applyPalCmd != null ? applyPalCmd.Name : String.Empty;
                // The group list shares the palette list's image URL and its 130-pixel width.
                this.chartGroupList.ImageUrl = this.chartTypeList.ImageUrl;
                this.chartGroupList.Width = new Unit(130.0, UnitType.Pixel);
                
                // Add type selection commands
                Command typeCommand = ((PropertyPageBase2)this).ChartContextItems().UI.Commands.FindCommand(ChartCommandType.SelectChartGroup);
                foreach(Command command2 in typeCommand.SubCommands) {
                    // Only sub-commands enabled for the current chart items are listed.
                    if (command2.IsEnabled(((PropertyPageBase2)this).ChartContextItems())) {
                        
                        string itemName = command2.Text;
                        string itemImage = string.Empty;
                        // User-defined commands whose text starts with the decoded prefix lose
                        // that prefix and get a generated 16x16 type image; every other command
                        // uses the handler's command image URL. The item value is always the
                        // command name.
                        if (itemName.StartsWith(StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒬᓑᓊᓛᓝ")) && command2.CommandType == ChartCommandType.UserDefined) {
                            itemName = itemName.Remove(0, StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒬᓑᓊᓛᓝ").Length);
                            itemImage = this.GetChartTypeImageSource(itemName, 16, 16);
                        }
                        else {
                            itemImage = Dundas.Charting.WebControl.ChartHttpHandler.GetChartCommandUrl(command2);
                        }

                        appItem = new ImageLinkItem(itemName, command2.Name, itemImage);
                        appItem.Text = ((PropertyPageBase2)this).ChartContextItems().UI.LocalizationManager.GetString(this.chartGroupList, appItem.Text);
                        appItem.Flagged = true;
                        
                        // Add item to the types list
                        this.chartGroupList.Values.Add(appItem);
                    }
                }
                
                // (3) Initialize label font editor and color picker
                this.colorPicker.Chart = this.fontEditor.Chart = ((PropertyPageBase2)this).ChartContextItems();
                
                // Try to get first title to use its settings
                Title baseTitle = null;
                // The first title, if there is one, supplies the text box value and the settings
                // primed below.
                if (((PropertyPageBase2)this).ChartContextItems().Titles.Count > 0) {
                    baseTitle = ((PropertyPageBase2)this).ChartContextItems().Titles[0];
                    this.titleTextBox.Text = baseTitle.Text;
                }

                // Try to get title alignment grouping info
                if (baseTitle != null) {
                    if (baseTitle.Position.Auto) {
                        // The radio button ID is a decoded three-character prefix plus the
                        // adjusted docking and alignment, the same length that Substring(3) strips
                        // in ApplyChanges. If no control has that ID, no button is checked here.
                        string titleAlignmentID = StringDecoder.Decode("ᒽᒹᓈ") + ChartRenderingHelper.AdjustDockingValue(baseTitle.Docking.ToString(), baseTitle.Alignment.ToString());
                        HtmlInputRadioButton titleAlignmentButton = (this.FindControl(titleAlignmentID) as HtmlInputRadioButton);
                        if (titleAlignmentButton != null) {
                            titleAlignmentButton.Checked = true;
                        }
                    }
                    
                    // Initialize font editor and color picker
                    if (baseTitle.Color != Color.Empty && baseTitle.Color != Color.Black) {
                        this.colorPicker.Color = baseTitle.Color;
                    }
                    
                    this.fontEditor.DialogFont = baseTitle.Font;
                }
                
                // Hide title related settings
                if (this.ContainsTitleTypeObject() == true) {
                    // When the enumerated items contain a Title, the grandparent containers of the
                    // color picker and the font editor are hidden.
                    this.colorPicker.Parent.Parent.Visible = false;
                    this.fontEditor.Parent.Parent.Visible = false;
                }
            }
        }
        
        /// <summary>
        /// Encodes the three appearance strings for the hidden field.
        /// </summary>
        private static string EncodeAppearanceState(Triplet data) {
            // Each of the three values is written as UTF-8 Base64, with a dash for null and a pipe
            // between values; neither character occurs in Base64. A non-string value becomes a
            // dash. For example, First A, Second null and Third empty give QQ==|-|.
            object[] values = new object[] { data.First, data.Second, data.Third };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++) {
                if (i > 0) {
                    sb.Append('|');
                }
                string value = values[i] as string;
                sb.Append(value == null ? "-" : Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
            }
            return sb.ToString();
        }
        
        /// <summary>
        /// Decodes the three appearance strings from the hidden field.
        /// </summary>
        private static Triplet DecodeAppearanceState(string encoded) {
            // A null input produces no parts. Missing parts and dashes stay null, an empty part
            // decodes to an empty string, and parts after the third are ignored. So QQ==|-|
            // decodes to A, null and empty.
            string[] parts = (encoded == null) ? new string[0] : encoded.Split('|');
            string[] values = new string[3];
            for (int i = 0; i < values.Length; i++) {
                if (i < parts.Length && parts[i] != "-") {
                    values[i] = Encoding.UTF8.GetString(Convert.FromBase64String(parts[i]));
                }
            }
            return new Triplet(values[0], values[1], values[2]);
        }
        
        /// <summary>
        /// Gets chart type image source.
        /// </summary>
        /// <param name="chartType">Chart type name.</param>
        /// <param name="width">Width of the image.</param>
        /// <param name="height">Height of the image.</param>
        /// <returns>Image resource path.</returns>
        private string GetChartTypeImageSource(string chartType, int width, int height) {
            // Get a Chart Type asked for
            ChartTypeRegistry registry = ((ChartTypeRegistry)(((PropertyPageBase2)this).ChartContextItems().GetService(typeof(ChartTypeRegistry))));
            // The chart type is looked up by name in the registry service, and the Bitmap
            // constructor rescales the type's image to the requested width and height.
            IChartType cType = registry.GetChartType(chartType);
            
            // Dynamicly resize image for the list 
            Bitmap bmp;
            bmp = new Bitmap(cType.GetImage(registry), width, height);
            
            // Save the image to the memory stream
            using (System.IO.MemoryStream imageStream = new System.IO.MemoryStream()) {
                // The bitmap is saved as BMP into the stream and disposed. The stream is then
                // passed to the handler, which returns the URL under the chart type name, and the
                // using block disposes the stream afterwards.
                bmp.Save(imageStream, ImageFormat.Bmp);
                bmp.Dispose();
                
                // Register image stream and get image resource url
                return Dundas.Charting.WebControl.ChartHttpHandler.GetImageUrlFromStream(((PropertyPageBase2)this).ChartContextItems(), imageStream, Dundas.Charting.WebControl.ChartImageType.Bmp, chartType);
            }
        }
    }
}
