/*
 * Fills a SelectListControl with one entry per gradient style or per hatch style of the Dundas
 * chart library. Each entry gets a 16×16 preview from ChartHttpHandler.GetStyleImageUrl, drawn in
 * Color1 and Color2, and the entry that matches the stored GradientType or HatchStyle becomes the
 * current selection. Every setting lives in view state except the Chart reference, which is a
 * plain field and must be assigned on each request before the list is built. OnPreRender forces
 * the build. CreateChildControls fills Items first and then hands over to the base class, which
 * builds the table and the item panel.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;

namespace ChartCommands
{
    /// <summary>
    /// Drop down box listing hatch and gradient styles.
    /// </summary>
    [DefaultProperty("Color1"), ToolboxData("<{0}:DundasHatchGradientListBox runat=server></{0}:DundasHatchGradientListBox>")]
    internal class ChartElementEditor : SelectListControl
    {
        /// <summary>
        /// Whether this is the gradient list (true) or the hatch list (false): ShowGradient under its callers' name.
        /// </summary>
        internal bool Is3D { get { return this.ShowGradient; } set { this.ShowGradient = value; } }

        #region Properties

        /// <summary>
        /// Color 1.
        /// </summary>
        public Color Color1
        {
            get
            {
                // When nothing has been stored, the value reads as Color.Empty instead of failing
                // the cast on null. The color feeds the preview image URL of every entry.
                if (this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒚ")] != null)
                {
                    return (Color)this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒚ")];
                }
                return Color.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒚ")] = value;
            }
        }

        /// <summary>
        /// Color 2.
        /// </summary>
        public Color Color2
        {
            get
            {
                // Follows the same pattern as Color1 under its own key. Both colors are always
                // passed together to each preview image.
                if (this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒛ")] != null)
                {
                    return (Color)this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒛ")];
                }
                return Color.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒛ")] = value;
            }
        }

        /// <summary>
        /// Whether to show gradient (true) or hatch (false) styles.
        /// </summary>
        public bool ShowGradient
        {
            get
            {
                // An unset entry counts as true, so a new control lists gradient styles until
                // ShowGradient is explicitly set to false.
                return (this.ViewState[StringDecoder.Decode("ᒭᓘᒰᓛᓊᓍᓒᓎᓗᓝ")] == null || (bool)this.ViewState[StringDecoder.Decode("ᒭᓘᒰᓛᓊᓍᓒᓎᓗᓝ")]);
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒭᓘᒰᓛᓊᓍᓒᓎᓗᓝ")] = value;
            }
        }

        public Dundas.Charting.WebControl.GradientType GradientType
        {
            get
            {
                // Defaults to GradientType.None. With ShowGradient on and nothing stored,
                // CreateChildControls therefore selects the None entry.
                if (this.ViewState[StringDecoder.Decode("ᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")] != null)
                {
                    return (Dundas.Charting.WebControl.GradientType)this.ViewState[StringDecoder.Decode("ᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")];
                }
                return Dundas.Charting.WebControl.GradientType.None;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒰᓛᓊᓍᓒᓎᓗᓝᒽᓢᓙᓎ")] = value;
            }
        }

        public Dundas.Charting.WebControl.ChartHatchStyle HatchStyle
        {
            get
            {
                // Defaults to ChartHatchStyle.None, so the hatch list selects its None entry until
                // a style is stored.
                if (this.ViewState[StringDecoder.Decode("ᒱᓊᓝᓌᓑᓒᓗᓐᒽᓢᓙᓎ")] != null)
                {
                    return (Dundas.Charting.WebControl.ChartHatchStyle)this.ViewState[StringDecoder.Decode("ᒱᓊᓝᓌᓑᓒᓗᓐᒽᓢᓙᓎ")];
                }
                return Dundas.Charting.WebControl.ChartHatchStyle.None;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒱᓊᓝᓌᓑᓒᓗᓐᒽᓢᓙᓎ")] = value;
            }
        }


        /// <summary>
        /// Chart control.
        /// </summary>
        public Dundas.Charting.WebControl.Chart Chart
        {
            get
            {
                // This value is kept only in a field, so it does not survive between requests.
                // While it is null, CreateChildControls adds no style entries, and the base class
                // shows only the entry built from Text, Value and ImageUrl.
                return this.chart;
            }
            set
            {
                this.chart = value;
            }
        }

        // Member variables
        Dundas.Charting.WebControl.Chart chart = null;

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartElementEditor()
        {

        }

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            // Building here happens after postback data and events have been handled, so the list
            // reflects the final property values. The later EnsureChildControls call in Render
            // then has nothing left to do.
            base.OnPreRender(e);

            // Build control hierarchy
            this.EnsureChildControls();
        }

        #region CreateChildControls

        /// <summary>
        /// Create control childs.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clear items
            this.Items.Clear();

            // Set items
            if (this.Chart != null)
            {
                // Get localization category
                string s = this.Attributes[StringDecoder.Decode("ᓕᓒᓍ")];
                // The localization category is cached in the control's Attributes. The
                // localization manager is asked only when that attribute is missing or empty, and
                // later builds reuse the stored path.
                if (string.IsNullOrEmpty(s))
                {
                    s = this.Chart.UI.LocalizationManager.GetControlPath(this);
                    this.Attributes.Add(StringDecoder.Decode("ᓕᓒᓍ"), s);
                }

                // Add items

                // Add gradient styles
                if (this.ShowGradient)
                {
                    // Each enum member becomes one entry whose Value is the member name. Its
                    // displayed text is then replaced by the localized form, looked up under the
                    // category and this control's type.
                    foreach (Dundas.Charting.WebControl.GradientType type in Enum.GetValues(typeof(Dundas.Charting.WebControl.GradientType)))
                    {
                        // Create item
                        ImageLinkItem item = new ImageLinkItem(type.ToString(), type.ToString(),
                            Dundas.Charting.WebControl.ChartHttpHandler.GetStyleImageUrl(this.Chart, type, this.Color1, this.Color2, 16, 16));

                        // Localized name
                        item.Text = this.Chart.UI.LocalizationManager.GetLocalizedText(s, this.GetType(), item.Text);

                        // Mark item
                        item.Flagged = true;

                        // Add item
                        this.Items.Add(item);

                        // Check if item should be selected
                        if (this.GradientType == type)
                        {
                            // Copying from the entry just added gives the control the localized
                            // text and preview of the stored style. For example, a stored
                            // GradientType.None puts that entry's text, the value "None" and its
                            // image URL into Text, Value and ImageUrl.
                            this.Text = this.Items[this.Items.Count - 1].Text;
                            this.Value = this.Items[this.Items.Count - 1].Value;
                            this.ImageUrl = this.Items[this.Items.Count - 1].ImageUrl;
                        }
                    }
                }

                // Add hatch styles
                else
                {
                    // Builds entries the same way as the gradient branch, but iterates
                    // ChartHatchStyle and compares each member against HatchStyle.
                    foreach (Dundas.Charting.WebControl.ChartHatchStyle type in Enum.GetValues(typeof(Dundas.Charting.WebControl.ChartHatchStyle)))
                    {
                        // Create item
                        ImageLinkItem item = new ImageLinkItem(type.ToString(), type.ToString(),
                            Dundas.Charting.WebControl.ChartHttpHandler.GetStyleImageUrl(this.Chart, type, this.Color1, this.Color2, 16, 16));

                        // Localized name
                        item.Text = this.Chart.UI.LocalizationManager.GetLocalizedText(s, this.GetType(), item.Text);

                        // Mark item
                        item.Flagged = true;

                        // Add item
                        this.Items.Add(item);

                        // Check if item should be selected
                        if (this.HatchStyle == type)
                        {
                            this.Text = this.Items[this.Items.Count - 1].Text;
                            this.Value = this.Items[this.Items.Count - 1].Value;
                            this.ImageUrl = this.Items[this.Items.Count - 1].ImageUrl;
                        }
                    }
                }
            }

            // This call must come after Items and Text/Value/ImageUrl have been set, because the
            // base build reads them to create the table and the item panel.
            base.CreateChildControls();
        }

        #endregion
    }

}
