/*
 * A web control for picking a color. It keeps the chosen Color and its name in view state. It
 * lists a fixed, shared palette as table rows and mirrors the chosen color into four numeric
 * editors, for alpha, red, green and blue, and a preview panel. OnPreRender registers a startup
 * script named after the client ID. Render then rebuilds the table, attaches client handler
 * strings to the editors and buttons, and refreshes the editors from SelectedColor before the base
 * output is written. ReadColorFromEditors goes the other way and combines the four editor values
 * into one Color.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Dundas.Charting.WebControl;
namespace ChartCommands
{
    internal class ColorPickerControl : PickerControlBase
    {
        private string caption = StringDecoder.Decode("ᒼᓎᓕᓎᓌᓝᒉᓌᓘᓕᓘᓛ");
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Kept in view state so the choice survives postbacks. A missing entry reads as
        /// Color.Empty, which is also the first palette entry, so an unset control highlights the
        /// Empty row in BuildColorTable.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                if (this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛ")] == null)
                    return Color.Empty;
                else
                    return (Color)this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛ")];
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛ")] = value;
            }
        }

        /// <summary>
        /// Reads an empty string when unset. Render concatenates this value, as it stands, into the
        /// primary button's client handler text.
        /// </summary>
        public string SelectedColorName
        {
            get
            {
                if (this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")] == null)
                    return string.Empty;
                else
                    return (string)this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")];
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")] = value;
            }
        }

        private Chart chart;
        /// <summary>
        /// Given to each of the four numeric editors in Render. It stays null until a caller sets
        /// it.
        /// </summary>
        public Chart PaletteChart
        {
            get { return chart; }
            set { chart = value; }
        }

        /// <summary>
        /// The text passed to ClientObject here is empty, so the script contains the same bare
        /// client object name that every handler string built in Render begins with. ClientID is
        /// appended again between the decoded pieces.
        /// </summary>
        internal string BuildScript()
        {
            return StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗ") + ClientObject(string.Empty) + StringDecoder.Decode("ᒉᒦᒉᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒬᓘᓕᓘᓛᒼᓎᓕᓎᓌᓝᒸᓋᓓᒑᒐ")
                + this.ClientID + StringDecoder.Decode("ᒐᒒᒤ");
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Without a page there is no ClientScriptManager, so registration is skipped and only
            // the base handler runs.
            if (this.Page != null)
            {
                ClientScriptManager cs = this.Page.ClientScript;

                // The key is UniqueID plus a fixed suffix, so each instance gets its own script. A
                // second registration with the same type and key is ignored, so the script is
                // never added twice. Passing true makes the manager wrap the text in script tags.
                cs.RegisterStartupScript(typeof(ColorPickerControl), this.UniqueID + StringDecoder.Decode("ᒸᓋᓓ"), BuildScript(), true);
            }

            base.OnPreRender(e);
        }

        #region helper methods

        /// <summary>
        /// Builds the client name as ClientID, then a decoded suffix, then member. An empty member
        /// gives the bare object name. Render passes member texts to build the handlers for rows,
        /// editors and buttons.
        /// </summary>
        private string ClientObject(string member)
        {
            return this.ClientID + StringDecoder.Decode("ᒸᓋᓓ") + member;
        }

        /// <summary>
        /// Matches by ToArgb, so an unnamed color equal to a palette entry is swapped for the named
        /// instance. For example, FromArgb(255, 0, 0, 0) returns Color.Black. A color with no match
        /// comes back unchanged.
        /// </summary>
        private Color FindPaletteColor(Color color)
        {
            Color[] colors = GetPaletteColors();
            int cl = color.ToArgb();
            for (int i = 0; i < colors.Length; i++)
            {
                Color col = (Color)colors[i];
                if (col.ToArgb() == cl)
                    return colors[i];
            }
            return color;
        }

        private List<NamedColor> _Colors;
        /// <summary>
        /// Built lazily, once per instance, with one NamedColor per palette entry in palette order.
        /// Later reads return the same list, so a renamed entry keeps its new name for the rest of
        /// the instance's life.
        /// </summary>
        public List<NamedColor> Colors
        {
            get
            {
                if (_Colors == null)
                {
                    _Colors = new List<NamedColor>();
                    foreach (Color clr in GetPaletteColors())
                    {
                        _Colors.Add(new NamedColor(clr));
                    }
                }
                return _Colors;
            }
        }
        /// <summary>
        /// A plain field rather than view state, so it resets on every request. When true, Render
        /// passes a decoded style fragment into the opening markup; otherwise it passes an empty
        /// string.
        /// </summary>
        bool _ShowSelection = false;
        public bool ShowSelection
        {
            get { return _ShowSelection; }
            set { _ShowSelection = value; }
        }

        /// <summary>
        /// Not kept in view state. Render passes it as the first format argument of the opening
        /// markup.
        /// </summary>
        Unit swatchWidth = Unit.Parse(StringDecoder.Decode("ᒜᒞᒙᓙᓡ"));
        public Unit SwatchWidth
        {
            get { return swatchWidth; }
            set
            {
                swatchWidth = value;
            }
        }

        /// <summary>
        /// Static, so every instance and request shares one array. If two threads race on the first
        /// call, each may build an array and the last assignment wins, but the contents are the
        /// same either way.
        /// </summary>
        private static Color[] palette = null;
        private static Color[] GetPaletteColors()
        {
            if (palette != null)
                return palette;

            // This order is the row order of the rendered table. Empty comes first, then
            // Transparent.
            palette = new Color[] {
                Color.Empty,
                Color.Transparent,              
                Color.Black,
                Color.DimGray,
                Color.Gray,
                Color.DarkGray,
                Color.Silver,
                Color.LightGray,
                Color.Gainsboro,
                Color.WhiteSmoke,
                Color.White,
                Color.RosyBrown,
                Color.IndianRed,
                Color.Brown,
                Color.Firebrick,
                Color.LightCoral,
                Color.Maroon,
                Color.DarkRed  ,
                Color.Red,
                Color.Snow,
                Color.MistyRose,
                Color.Salmon,
                Color.Tomato,
                Color.DarkSalmon,
                Color.Coral,
                Color.OrangeRed,
                Color.LightSalmon,
                Color.Sienna,
                Color.SeaShell,
                Color.Chocolate,
                Color.SaddleBrown,
                Color.SandyBrown,
                Color.PeachPuff,
                Color.Peru,
                Color.Linen,
                Color.Bisque,
                Color.DarkOrange,
                Color.BurlyWood,
                Color.Tan,
                Color.AntiqueWhite,
                Color.NavajoWhite,
                Color.BlanchedAlmond,
                Color.PapayaWhip,
                Color.Moccasin,
                Color.Orange,
                Color.Wheat,
                Color.OldLace,
                Color.FloralWhite,
                Color.DarkGoldenrod,
                Color.Goldenrod,
                Color.Cornsilk,
                Color.Gold,
                Color.Khaki,
                Color.LemonChiffon,
                Color.PaleGoldenrod,
                Color.DarkKhaki,
                Color.Beige,
                Color.LightGoldenrodYellow,
                Color.Olive,
                Color.Yellow,
                Color.LightYellow,
                Color.Ivory,
                Color.OliveDrab,
                Color.YellowGreen,
                Color.DarkOliveGreen,
                Color.GreenYellow,
                Color.Chartreuse,
                Color.LawnGreen,
                Color.DarkSeaGreen,
                Color.ForestGreen,
                Color.LimeGreen,
                Color.LightGreen,
                Color.PaleGreen,
                Color.DarkGreen,
                Color.Green,
                Color.Lime,
                Color.Honeydew,
                Color.SeaGreen,
                Color.MediumSeaGreen,
                Color.SpringGreen,
                Color.MintCream,
                Color.MediumSpringGreen,
                Color.MediumAquamarine,
                Color.Aquamarine,
                Color.Turquoise,
                Color.LightSeaGreen,
                Color.MediumTurquoise,
                Color.DarkSlateGray,
                Color.PaleTurquoise,
                Color.Teal,
                Color.DarkCyan,
                Color.Cyan,
                Color.Aqua,
                Color.LightCyan,
                Color.Azure,
                Color.DarkTurquoise,
                Color.CadetBlue,
                Color.PowderBlue,
                Color.LightBlue,
                Color.DeepSkyBlue,
                Color.SkyBlue,
                Color.LightSkyBlue,
                Color.SteelBlue,
                Color.AliceBlue,
                Color.DodgerBlue,
                Color.SlateGray,
                Color.LightSlateGray,
                Color.LightSteelBlue,
                Color.CornflowerBlue,
                Color.RoyalBlue,
                Color.MidnightBlue,
                Color.Lavender,
                Color.Navy,
                Color.DarkBlue,
                Color.MediumBlue,
                Color.Blue,
                Color.GhostWhite,
                Color.SlateBlue,
                Color.DarkSlateBlue,
                Color.MediumSlateBlue,
                Color.MediumPurple,
                Color.BlueViolet,
                Color.Indigo,
                Color.DarkOrchid,
                Color.DarkViolet,
                Color.MediumOrchid,
                Color.Thistle,
                Color.Plum,
                Color.Violet,
                Color.Purple,
                Color.DarkMagenta,
                Color.Magenta,
                Color.Fuchsia,
                Color.Orchid,
                Color.MediumVioletRed,
                Color.DeepPink,
                Color.HotPink,
                Color.LavenderBlush,
                Color.PaleVioletRed,
                Color.Crimson,
                Color.Pink,
                Color.LightPink };

            return palette;
        }

        /// <summary>
        /// Clears the rows first, so a second call does not duplicate them. Each palette entry
        /// becomes one row with a swatch cell and a name cell. The row whose ARGB equals
        /// SelectedColor's ARGB gets a decoded CSS class. For example, a selected FromArgb(255,
        /// 255, 0, 0) marks the Red row.
        /// </summary>
        private void BuildColorTable()
        {
            this.colorTable.CellPadding = 2;
            this.colorTable.CellSpacing = 0;

            this.colorTable.Rows.Clear();
            int cl = this.SelectedColor.ToArgb();

            foreach (NamedColor buttonItem in this.Colors)
            {
                TableRow tr = new TableRow();
                tr.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = ClientObject(StringDecoder.Decode("ᒗᓌᓘᓕᓘᓛᒬᓕᓒᓌᓔᒑᓝᓑᓒᓜᒒᒤ"));
                if (buttonItem.Color.ToArgb() == cl) tr.CssClass = StringDecoder.Decode("ᓍᓜᓈᓌᓕᓛᓈᓜᓎᓕ");

                // Alpha, from 0 to 255, is written into the swatch markup next to the color text.
                // Color.Empty gives alpha 0 and an empty color string.
                int col = buttonItem.Color.A;
                TableCell td = new TableCell();
                td.VerticalAlign = VerticalAlign.Middle;
                td.Text = StringDecoder.Decode("ᒥᓍᓒᓟᒉᓌᓕᓊᓜᓜᒦᒋᓍᓜᓈᓌᓕᓛᓈᓌᓎᓕᓕᒋᒉᓜᓝᓢᓕᓎᒦᒋᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣ")
                    + ToHtmlColor(buttonItem.Color) + StringDecoder.Decode("ᒋᒉᓝᒦᒋ") + col.ToString()
                    + StringDecoder.Decode("ᒋᒧᒥᒘᓍᓒᓟᒧ");

                TableCell td1 = new TableCell();
                td1.Text = buttonItem.Name;
                td1.Style[StringDecoder.Decode("ᓌᓞᓛᓜᓘᓛ")] = StringDecoder.Decode("ᓍᓎᓏᓊᓞᓕᓝ");

                this.colorTable.Rows.Add(tr);

                tr.Cells.Add(td);
                tr.Cells.Add(td1);
            }
        }

        /// <summary>
        /// Converts alpha to a whole-number transparency percentage, truncated toward zero. A=255
        /// gives 0, A=0 gives 100, and A=128 gives (int)(100 - 50.196) = 49. The preview gets that
        /// value as two opacity styles: the integer 100 - t (51 in the last case) and the fraction
        /// 1 - t/100 (0.51). The fraction is formatted with the invariant culture, so the decimal
        /// point is a dot in every locale.
        /// </summary>
        internal void UpdateEditors()
        {
            int transparency = (int)(100d - this.SelectedColor.A / 2.55);

            this.alphaEditor.Value = this.SelectedColor.A;
            this.redEditor.Value = this.SelectedColor.R;
            this.greenEditor.Value = this.SelectedColor.G;
            this.blueEditor.Value = this.SelectedColor.B;

            this.previewPanel.BackColor = this.SelectedColor;
            this.previewPanel.Style[StringDecoder.Decode("ᓏᓒᓕᓝᓎᓛ")] = StringDecoder.Decode("ᓊᓕᓙᓑᓊᒑᓘᓙᓊᓌᓒᓝᓢᒦ") + (100 - transparency) + StringDecoder.Decode("ᒒ");
            this.previewPanel.Style[StringDecoder.Decode("ᓘᓙᓊᓌᓒᓝᓢ")] = (1.0f - transparency / 100.0f).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Truncates each editor value to int. Color.FromArgb throws ArgumentException if any
        /// component lies outside 0–255. The result is an unnamed color, but it still highlights
        /// its palette row, because rows are matched by ARGB.
        /// </summary>
        internal Color ReadColorFromEditors()
        {
            int red = (int)this.redEditor.Value;
            int green = (int)this.greenEditor.Value;
            int blue = (int)this.blueEditor.Value;

            int alpha = (int)this.alphaEditor.Value;
            return Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Color.Empty gives an empty string. Any other color is formatted from its R, G and B
        /// values with a decoded format string and then lowercased. Alpha is left out.
        /// </summary>
        private string ToHtmlColor(Color v)
        {
            if (v == Color.Empty) return string.Empty;

            return string.Format(StringDecoder.Decode("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), v.R, v.G, v.B).ToLower();
        }

        #endregion

        /// <summary>
        /// The steps run in a fixed order. The table is rebuilt and the attributes and values are
        /// set before base.Render, so the child controls render in their current state. The opening
        /// markup is written before the base output and the closing markup after it.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            BuildColorTable();
            string none = string.Empty;
            if (this.ShowSelection)
                none = StringDecoder.Decode("ᓍᓒᓛᓎᓌᓝᓒᓘᓗᒣᓛᓝᓕᒤ");

            writer.Write(StringDecoder.Decode("ᒥᓍᓒᓟᒉᓒᓍᒦᒋ") + this.ClientID + string.Format(StringDecoder.Decode("ᒋᒉᓜᓝᓢᓕᓎᒦᒋᓠᓒᓍᓝᓑᒣᓤᒙᓦᒤᒉᓑᓎᓒᓐᓑᓝᒣᒉᒛᒛᒙᓙᓡᒤᓤᒚᓦᒋᒉᓌᓕᓊᓜᓜᒦᒋᓍᓜᓈᓙᓛᓈᓙᓊᓐᓎᓜᒋᒧ"),
                this.SwatchWidth, none));

            // All four editors share these two handler strings, set under two different decoded
            // attribute names.
            string onPropertyChanged = ClientObject(StringDecoder.Decode("ᒗᓟᓊᓕᓒᓍᓊᓝᓎᒑᓝᓑᓒᓜᒒᒤ"));
            string onclick = ClientObject(StringDecoder.Decode("ᒗᓞᓙᓍᓊᓝᓎᒬᓘᓕᓘᓛᒹᓊᓗᓎᓕᒑᓝᓑᓒᓜᒒᒤ"));
            this.redEditor.Attributes[StringDecoder.Decode("ᓘᓗᓋᓕᓞᓛ")] = onPropertyChanged;
            this.greenEditor.Attributes[StringDecoder.Decode("ᓘᓗᓋᓕᓞᓛ")] = onPropertyChanged;
            this.alphaEditor.Attributes[StringDecoder.Decode("ᓘᓗᓋᓕᓞᓛ")] = onPropertyChanged;
            this.blueEditor.Attributes[StringDecoder.Decode("ᓘᓗᓋᓕᓞᓛ")] = onPropertyChanged;

            this.redEditor.Attributes[StringDecoder.Decode("ᓘᓗᓌᓑᓊᓗᓐᓎ")] = onclick;
            this.greenEditor.Attributes[StringDecoder.Decode("ᓘᓗᓌᓑᓊᓗᓐᓎ")] = onclick;
            this.alphaEditor.Attributes[StringDecoder.Decode("ᓘᓗᓌᓑᓊᓗᓐᓎ")] = onclick;
            this.blueEditor.Attributes[StringDecoder.Decode("ᓘᓗᓌᓑᓊᓗᓐᓎ")] = onclick;

            this.redEditor.Chart = this.chart;
            this.greenEditor.Chart = this.chart;
            this.alphaEditor.Chart = this.chart;
            this.blueEditor.Chart = this.chart;

            // The primary button's handler carries the current SelectedColorName. The secondary
            // button's handler carries a fixed member text.
            this.primaryButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = ClientObject(StringDecoder.Decode("ᒗᓊᓙᓙᓕᓢᒑᒐ") + this.SelectedColorName + StringDecoder.Decode("ᒐᒒᒤ"));
            this.secondaryButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = ClientObject(StringDecoder.Decode("ᒗᓌᓕᓘᓜᓎᒑᒒᒤ"));

            // Any editor values posted with the request are replaced here by SelectedColor's
            // components, so view state decides what the editors show.
            UpdateEditors();

            ChartRenderingHelper.ApplyDefaultCssClass(this);

            base.Render(writer);
            writer.Write(StringDecoder.Decode("ᒥᒘᓍᓒᓟᒧ"));
        }

        protected void HandleChanged(object sender, EventArgs e)
        {

        }
    }
}
