/*
 * Implements a property page that copies style settings from the selected chart elements into
 * editor controls before rendering, and later writes posted values back to them. OnPreRender picks
 * the first eligible context item, decides which of four control groups apply to it, and fills
 * those groups from the element's properties. ApplyChanges walks every eligible context item and
 * calls ApplyStyleToElement, which reads request values and writes them to properties looked up by
 * name. Property names are stored encoded and decoded at each use. Where several candidate names
 * exist, a chain writes or reads only the first name the element answers to. InitPage forces
 * creation of the child editors that both later phases rely on.
 */
namespace ChartCommands
{
    using Dundas.Charting.WebControl;
    using Dundas.Charting.WebControl.Ajax;
    using Dundas.Charting.WebControl.Ajax.ASP;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    /// <summary>
    /// State is shared one way: OnPreRender fills the fields below from the chosen element, while
    /// ApplyStyleToElement works only from request values and never reads them.
    /// </summary>
    internal class ChartStylePage : LayoutPropertyPage
    {
        /// <summary>
        /// These colors are read from the chosen element in OnPreRender and pushed into the picker
        /// controls. Each stays Color.Empty when the element has none of the properties probed for
        /// it.
        /// </summary>
        private Color backColor = Color.Empty;
        private Color secondaryColor = Color.Empty;
        private Color borderColor = Color.Empty;
        private Color fontColor = Color.Empty;
        /// <summary>
        /// Both are captured near the start of OnPreRender, so the rest of that method works on one
        /// chart and one enumeration of context items.
        /// </summary>
        private Chart currentChart;
        private IEnumerable contextItems;
        /// <summary>
        /// This is the starting font for the font editor. It is replaced only when the label target
        /// exposes one of the two probed font properties; an element with neither keeps this
        /// 8-point font in the default family.
        /// </summary>
        private Font textFont = new Font(ChartPicture.GetDefaultFontFamily(), 8f);

        protected void OnEditorChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns true as soon as one context item is null, which ApplyChanges treats as the whole
        /// chart, or is one of the eight element types this page styles. An empty sequence, or one
        /// holding only other types, gives false.
        /// </summary>
        internal override bool IsVisible()
        {
            foreach (object obj2 in base.ChartContextItems())
            {
                if ((((obj2 == null) || (obj2 is Chart)) || ((obj2 is ChartArea) || (obj2 is Series))) || (((obj2 is Title) || (obj2 is Annotation)) || ((obj2 is Axis) || (obj2 is Grid))) || (obj2 is Legend))
                {
                    return true;
                }
            }
            return false;
        }

        public void ApplyStyleToElement(object element)
        {
            // A chart element is left completely untouched while a PropertyPagesChart page exists
            // and is active. If that page is absent or inactive, the chart is styled like any
            // other element.
            if (element is Chart)
            {
                PropertyPagesChart chart = base.GetPropertyPagesControl().GetPropertyPage(typeof(PropertyPagesChart)) as PropertyPagesChart;
                if ((chart != null) && chart.IsPageActive())
                {
                    return;
                }
            }
            // The first group tests existence by reflection on the runtime type, so a property is
            // written only if the type declares it. Both of the first two properties can receive
            // the same parsed color.
            Type type = element.GetType();
            Color color = DundasColorEditor.ParseColor(base.GetRequestValue(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
            if (type.GetProperty(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), color);
            }
            if (type.GetProperty(StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"), color);
            }
            color = DundasColorEditor.ParseColor(base.GetRequestValue(StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒛᒿᓊᓕᓞᓎ")));
            if (type.GetProperty(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ"), color);
            }
            if (type.GetProperty(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")) != null)
            {
                // Enum.Parse with ignoreCase true accepts the member name in any casing. If the
                // posted value names no member, it throws ArgumentException, and nothing after
                // that point in this method runs; the hatch style below behaves the same way.
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ"), (GradientType) Enum.Parse(typeof(GradientType), base.GetRequestValue(StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒿᓊᓕᓞᓎ")), true));
            }
            if (type.GetProperty(StringDecoder.Decode("ᒫᓊᓌᓔᒱᓊᓝᓌᓑᒼᓝᓢᓕᓎ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓊᓌᓔᒱᓊᓝᓌᓑᒼᓝᓢᓕᓎ"), (ChartHatchStyle) Enum.Parse(typeof(ChartHatchStyle), base.GetRequestValue(StringDecoder.Decode("ᒫᓊᓌᓔᒱᓊᓝᓌᓑᒿᓊᓕᓞᓎ")), true));
            }
            // From here on, existence is tested by reading the value through ChartRenderingHelper
            // and comparing it with null. Each else-if chain writes only the first name that
            // yields a non-null value.
            Color color2 = DundasColorEditor.ParseColor(base.GetRequestValue(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
            // For the eight line-like series types, this request field goes into the same property
            // name the first group already wrote, replacing that value. All other elements fall
            // through to the three alternatives below, and only one of them is written.
            if ((ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null) && (element is Series) && ((((((Series) element).Type == SeriesChartType.Line) || (((Series) element).Type == SeriesChartType.FastLine)) || ((((Series) element).Type == SeriesChartType.PointAndFigure) || (((Series) element).Type == SeriesChartType.Polar))) || ((((Series) element).Type == SeriesChartType.Spline) || (((Series) element).Type == SeriesChartType.StepLine)) || ((((Series) element).Type == SeriesChartType.Stock) || (((Series) element).Type == SeriesChartType.ThreeLineBreak))))
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"), color2);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), color2);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), color2);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), color2);
            }
            // The cast truncates the posted number toward zero, so 2.7 becomes 2 and -0.5 becomes
            // 0. The result goes into the first of the three candidate properties found.
            int width = (int) base.GetDoubleValue(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑᒿᓊᓕᓞᓎ"));
            if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᓀᓒᓍᓝᓑ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᓀᓒᓍᓝᓑ"), width);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ"), width);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ"), width);
            }
            // The dash style is parsed before any property check, so an unparseable posted name
            // throws even for elements that have none of the three properties.
            ChartDashStyle none = (ChartDashStyle) Enum.Parse(typeof(ChartDashStyle), base.GetRequestValue(StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ")), true);
            if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒼᓝᓢᓕᓎ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), none);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), none);
            }
            else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᒼᓝᓢᓕᓎ")) != null)
            {
                ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), none);
            }
            // An axis keeps its text settings on its LabelStyle, so the color and font steps
            // target that object. The final boolean step still targets the axis itself.
            object obj3 = element;
            if (element is Axis)
            {
                obj3 = ((Axis) element).LabelStyle;
            }
            // The whole text group is skipped for a series when a PropertyPagesLabel page exists.
            // OnPreRender disables the text controls for a series in the same case.
            if (!(obj3 is Series) || !base.GetPropertyPagesControl().ContainPage(typeof(PropertyPagesLabel)))
            {
                color = DundasColorEditor.ParseColor(base.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛᒿᓊᓕᓞᓎ")));
                if (ChartRenderingHelper.GetPropertyValue(obj3, StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ")) != null)
                {
                    ChartRenderingHelper.SetPropertyValue(obj3, StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ"), color);
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj3, StringDecoder.Decode("ᒽᓎᓡᓝᒬᓘᓕᓘᓛ")) != null)
                {
                    ChartRenderingHelper.SetPropertyValue(obj3, StringDecoder.Decode("ᒽᓎᓡᓝᒬᓘᓕᓘᓛ"), color);
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj3, StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null)
                {
                    ChartRenderingHelper.SetPropertyValue(obj3, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"), color);
                }
                object obj4 = element;
                if (element is Axis)
                {
                    obj4 = ((Axis) element).LabelStyle;
                }
                // A chart receives the text color but not the font.
                if (!(obj4 is Chart))
                {
                    // The posted string is converted into a Font by DundasFontEditor.String2Font
                    // and written to the first of two candidate properties.
                    Font font = DundasFontEditor.String2Font(base.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒽᓢᓙᓎᒿᓊᓕᓞᓎ")));
                    if (ChartRenderingHelper.GetPropertyValue(obj4, StringDecoder.Decode("ᒯᓘᓗᓝ")) != null)
                    {
                        ChartRenderingHelper.SetPropertyValue(obj4, StringDecoder.Decode("ᒯᓘᓗᓝ"), font);
                    }
                    else if (ChartRenderingHelper.GetPropertyValue(obj4, StringDecoder.Decode("ᒽᓎᓡᓝᒯᓘᓗᓝ")) != null)
                    {
                        ChartRenderingHelper.SetPropertyValue(obj4, StringDecoder.Decode("ᒽᓎᓡᓝᒯᓘᓗᓝ"), font);
                    }
                }
                // The flag is true only when the lower-cased request value equals the decoded
                // constant. The constant itself is not lower-cased, so its own casing decides
                // whether a match is possible.
                bool flag = base.GetRequestValue(StringDecoder.Decode("ᒯᓘᓗᓝᒪᓞᓝᓘᒼᓒᓣᓎ")).ToLower() == StringDecoder.Decode("ᓘᓗ");
                if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒪᓞᓝᓘᒯᓒᓝᒽᓎᓡᓝ")) != null)
                {
                    ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒪᓞᓝᓘᒯᓒᓝᒽᓎᓡᓝ"), flag);
                }
                else if (ChartRenderingHelper.GetPropertyValue(element, StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ")) != null)
                {
                    ChartRenderingHelper.SetPropertyValue(element, StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ"), flag);
                }
            }
        }

        internal override void ApplyChanges()
        {
            // Base changes are applied first. Then each context item is styled in enumeration
            // order: a null item stands for GetChart(), and unsupported types are skipped. A chart
            // that appears twice, for example once as null and once directly, is styled twice from
            // the same request values.
            base.ApplyChanges();
            foreach (object obj2 in base.ChartContextItems())
            {
                if (obj2 == null)
                {
                    this.ApplyStyleToElement(base.GetChart());
                }
                else if (((((obj2 is Chart) || (obj2 is ChartArea)) || ((obj2 is Series) || (obj2 is Title))) || ((obj2 is Annotation) || (obj2 is Axis))) || ((obj2 is Grid) || (obj2 is Legend)))
                {
                    this.ApplyStyleToElement(obj2);
                }
            }
        }

        internal override void InitPage(PropertyPagesClassControl control)
        {
            // Base initialisation runs before the caption and image are set.
            base.InitPage(control);
            this.CaptionValue = StringDecoder.Decode("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ");
            // The image comes from the palette-group command and stays unset when the chart's UI
            // has no such command.
            Command command = base.GetChart().UI.Commands.FindCommand(ChartCommandType.SelectPaletteGroup);
            if (command != null)
            {
                this.ImageUrl = ChartHttpHandler.GetCommandImageUrl(command);
            }
            // EnsureChildControls builds the child editors now, so InitializeEditors and
            // OnPreRender can reach them later.
            base.EnsureChildControls();
        }

        private void InitializeEditors()
        {
            // Every numeric, color and chart-element editor found among the page's controls is
            // bound to the same chart, and so is FontEditor.
            foreach (DundasNumericEditor editor in this.FindControls(this.Controls, typeof(DundasNumericEditor)))
            {
                editor.Chart = base.GetChart();
            }
            foreach (DundasColorEditor colorEditor in this.FindControls(this.Controls, typeof(DundasColorEditor)))
            {
                colorEditor.Chart(base.GetChart());
            }
            foreach (ChartElementEditor elementEditor in this.FindControls(this.Controls, typeof(ChartElementEditor)))
            {
                elementEditor.SetChart(base.GetChart());
            }
            this.FontEditor.Chart = base.GetChart();
            // Each ChartDashStyle member becomes one list item, with its name as both text and
            // value. OnPreRender later selects an item by this same name, and ApplyStyleToElement
            // parses the posted name back with Enum.Parse.
            foreach (string str in Enum.GetNames(typeof(ChartDashStyle)))
            {
                this.StyleList.Items.Add(new ListItem(str, str));
            }
            // The format string takes four arguments. They are the chart's UniqueID; the callback
            // command prefix plus a decoded suffix; the two picker ClientIDs joined by a decoded
            // separator; and a string concatenated from the offset and angle editors' client and
            // unique IDs with decoded pieces between them.
            string format = StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᓈᒹᒹᒗᓞᓙᓍᓊᓝᓎᒰᒬᒑᓎᓟᓎᓗᓝᒕᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒕᒐᓤᒛᓦᒐᒕᒐᓤᒜᓦᒐᒒᒤ");
            object[] args = new object[]
            {
                base.GetChart().UniqueID,
                ChartCallbackManager.CommandPrefix + StringDecoder.Decode("ᓌᓕᓛᓐᓑᒣᒣ"),
                this.WidthPickerControl.ClientID + StringDecoder.Decode("ᒕ") + this.OpacityPickerControl.ClientID,
                string.Concat(new string[]
                {
                    this.OffsetEditor.ClientID,
                    StringDecoder.Decode("ᒊᓐᒊ"),
                    this.OffsetEditor.UniqueID,
                    StringDecoder.Decode("ᒊᒐᒔᓍᓘᓌᓞᓖᓎᓗᓝᒗᓐᓎᓝᒮᓕᓎᓖᓎᓗᓝᒫᓢᒲᓍᒑᒐ"),
                    this.OffsetEditor.ClientID,
                    StringDecoder.Decode("ᒐᒒᒗᓕᓒᓍᒔᒐᒕ"),
                    this.AngleEditor.ClientID,
                    StringDecoder.Decode("ᒊᓑᒊ"),
                    this.AngleEditor.UniqueID,
                    StringDecoder.Decode("ᒊᒐᒔᓍᓘᓌᓞᓖᓎᓗᓝᒗᓐᓎᓝᒮᓕᓎᓖᓎᓗᓝᒫᓢᒲᓍᒑᒐ"),
                    this.AngleEditor.ClientID,
                    StringDecoder.Decode("ᒐᒒᒗᓕᓒᓍᒔᒐ")
                })
            };
            string str2 = string.Format(format, args);
            // The same formatted string is handed to both pickers.
            this.WidthPickerControl.ColorValue(str2);
            this.OpacityPickerControl.ColorValue(str2);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Editors are bound to the chart before any of them is filled below.
            this.InitializeEditors();
            this.currentChart = base.GetChart();
            this.contextItems = base.ChartContextItems();
            object obj2 = null;
            // Only the first qualifying item drives the display, even when several are selected,
            // and a null item means the whole chart. If no item qualifies, obj2 stays null.
            foreach (object obj3 in this.contextItems)
            {
                if (obj3 == null)
                {
                    obj2 = this.currentChart;
                    break;
                }
                if ((((obj3 is Chart) || (obj3 is ChartArea)) || ((obj3 is Series) || (obj3 is Title))) || ((obj3 is Annotation) || (obj3 is Axis)) || ((obj3 is Grid) || (obj3 is Legend)))
                {
                    obj2 = obj3;
                    break;
                }
            }
            // flag controls the group made of OpacityTable, the two pickers, OffsetEditor and
            // AngleEditor. flag2 controls ColorTable and its controls, flag3 controls BorderTable
            // with the font controls, and flag4 controls VisibleCheckBox.
            bool flag = true;
            if ((obj2 is Axis) || (obj2 is Grid))
            {
                flag = false;
            }
            else if (obj2 is Series)
            {
                Series series = (Series) obj2;
                // This list matches the series types that ApplyStyleToElement gives the border colour.
                if ((((series.Type == SeriesChartType.FastLine) || (series.Type == SeriesChartType.Line)) || ((series.Type == SeriesChartType.PointAndFigure) || (series.Type == SeriesChartType.Polar))) || ((series.Type == SeriesChartType.Spline) || (series.Type == SeriesChartType.StepLine)) || ((series.Type == SeriesChartType.Stock) || (series.Type == SeriesChartType.ThreeLineBreak)))
                {
                    // The GetIndex test guards the indexer against a series that names an area the
                    // chart lacks. Such a series, or one in a 3D area, keeps the first group
                    // enabled. For example, a Spline series in an existing 2D area disables it.
                    if ((this.currentChart.ChartAreas.GetIndex(series.ChartArea) >= 0) && !this.currentChart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D)
                    {
                        flag = false;
                    }
                }
            }
            bool flag2 = true;
            bool flag3 = true;
            bool flag4 = true;
            // Charts, grids and areas lose the text group, while series, titles and annotations
            // lose the checkbox. Axes and legends keep both.
            if ((obj2 is Chart) || (obj2 is Grid) || (obj2 is ChartArea))
            {
                flag3 = false;
            }
            else if ((obj2 is Series) || (obj2 is Title) || (obj2 is Annotation))
            {
                flag4 = false;
            }
            // This matches the skip in ApplyStyleToElement, so a series' text controls are
            // disabled whenever posted text values for it would be ignored.
            if ((obj2 is Series) && base.GetPropertyPagesControl().ContainPage(typeof(PropertyPagesLabel)))
            {
                flag3 = false;
            }
            // Each group's table is disabled, and its controls enabled, from the same flag.
            // Nothing above clears flag2, so the second group is always enabled.
            this.OpacityTable.Disabled = !flag;
            this.WidthPickerControl.Enabled = this.OpacityPickerControl.Enabled = this.OffsetEditor.Enabled = this.AngleEditor.Enabled = flag;
            this.ColorTable.Disabled = !flag2;
            this.ColorPickerControl.Enabled = this.StyleList.Enabled = this.SizeEditor.Enabled = flag2;
            this.BorderTable.Disabled = !flag3;
            this.FontPickerControl.Enabled = this.FontEditor.Enabled = flag3;
            this.VisibleCheckBox.Enabled = flag4;
            if (flag)
            {
                // The first color prefers the first name and falls back to the second, which are
                // the two names the first group of ApplyStyleToElement writes.
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")) != null)
                {
                    this.backColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null)
                {
                    this.backColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"));
                }
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ")) != null)
                {
                    this.secondaryColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒮᓗᓍᒬᓘᓕᓘᓛ"));
                }
                this.WidthPickerControl.Color(this.backColor);
                this.OpacityPickerControl.Color(this.secondaryColor);
                // An element without the gradient property hides OffsetEditor instead of filling
                // it. The hatch step below does the same for AngleEditor.
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")) != null)
                {
                    GradientType type = (GradientType) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ"));
                    this.OffsetEditor.SetGradientType(type);
                    this.OffsetEditor.SetBackColor(this.backColor);
                    this.OffsetEditor.SetSecondaryColor(this.secondaryColor);
                }
                else
                {
                    this.OffsetEditor.Visible = false;
                }
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒱᓊᓝᓌᓑᒼᓝᓢᓕᓎ")) != null)
                {
                    ChartHatchStyle style2 = (ChartHatchStyle) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓊᓌᓔᒱᓊᓝᓌᓑᒼᓝᓢᓕᓎ"));
                    this.AngleEditor.SetHatchStyle(style2);
                    this.AngleEditor.SetBackColor(this.backColor);
                    this.AngleEditor.SetSecondaryColor(this.secondaryColor);
                }
                else
                {
                    this.AngleEditor.Visible = false;
                }
            }
            if (flag2)
            {
                // When the first group is disabled, the property that ApplyStyleToElement
                // overwrites for line-like series is read first, before the three other names.
                if (!flag && (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null))
                {
                    this.borderColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒬᓘᓕᓘᓛ")) != null)
                {
                    this.borderColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ")) != null)
                {
                    this.borderColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ")) != null)
                {
                    this.borderColor = (Color) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"));
                }
                this.ColorPickerControl.Color(this.borderColor);
                // Defaults to 1 when none of the three candidate properties answers.
                int num = 1;
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᓀᓒᓍᓝᓑ")) != null)
                {
                    num = (int) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᓀᓒᓍᓝᓑ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ")) != null)
                {
                    num = (int) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ")) != null)
                {
                    num = (int) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᓀᓒᓍᓝᓑ"));
                }
                this.SizeEditor.Value = num;
                // Stays NotSet when none of the three candidate properties answers.
                ChartDashStyle notSet = ChartDashStyle.NotSet;
                if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒼᓝᓢᓕᓎ")) != null)
                {
                    notSet = (ChartDashStyle) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒵᓒᓗᓎᒼᓝᓢᓕᓎ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ")) != null)
                {
                    notSet = (ChartDashStyle) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᒼᓝᓢᓕᓎ")) != null)
                {
                    notSet = (ChartDashStyle) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓒᓗᓎᒼᓝᓢᓕᓎ"));
                }
                // FindByValue returns null when the name is not among the list items, and the
                // current selection is then left as it is.
                ListItem item = this.StyleList.Items.FindByValue(Enum.GetName(typeof(ChartDashStyle), notSet));
                if (item != null)
                {
                    item.Selected = true;
                }
            }
            if (flag3)
            {
                // This uses the same LabelStyle redirect as ApplyStyleToElement, but the checkbox
                // value below is still read from obj2 itself.
                object labelTarget = obj2;
                if (obj2 is Axis)
                {
                    labelTarget = ((Axis) obj2).LabelStyle;
                }
                if (ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ")) != null)
                {
                    this.fontColor = (Color) ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒯᓘᓗᓝᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒬᓘᓕᓘᓛ")) != null)
                {
                    this.fontColor = (Color) ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒬᓘᓕᓘᓛ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒽᓎᓡᓝᒬᓘᓕᓘᓛ")) != null)
                {
                    this.fontColor = (Color) ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒽᓎᓡᓝᒬᓘᓕᓘᓛ"));
                }
                this.FontPickerControl.Color(this.fontColor);
                if (ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒯᓘᓗᓝ")) != null)
                {
                    this.textFont = (Font) ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒯᓘᓗᓝ"));
                }
                else if (ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒽᓎᓡᓝᒯᓘᓗᓝ")) != null)
                {
                    this.textFont = (Font) ChartRenderingHelper.GetPropertyValue(labelTarget, StringDecoder.Decode("ᒽᓎᓡᓝᒯᓘᓗᓝ"));
                }
                this.FontEditor.DialogFont = this.textFont;
                // The checkbox stays unchecked when flag4 is false or when neither property
                // answers. A Title, for example, fills the text controls but leaves the checkbox
                // unchecked and disabled.
                bool flag5 = false;
                if (flag4)
                {
                    if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒪᓞᓝᓘᒯᓒᓝᒽᓎᓡᓝ")) != null)
                    {
                        flag5 = (bool) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒪᓞᓝᓘᒯᓒᓝᒽᓎᓡᓝ"));
                    }
                    else if (ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ")) != null)
                    {
                        flag5 = (bool) ChartRenderingHelper.GetPropertyValue(obj2, StringDecoder.Decode("ᒵᓊᓋᓎᓕᓜᒪᓞᓝᓘᒯᓒᓝ"));
                    }
                }
                this.VisibleCheckBox.Checked = flag5;
            }
        }
    }
}
