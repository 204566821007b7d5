/*
 * Applies named visual styles to a charting-library web chart and draws small palette previews for
 * them. LoadAppearance parses the style name stored on the chart, calls ApplyAppearance, and then
 * loads any base64 custom settings through the chart's serializer so they override the style.
 * ApplyAppearance clears the color table, removes two per-series attribute keys (called the first
 * and second key below), resets the serializer-selected properties, and dispatches to one private
 * method per style, each of which sets chart, area, axis, legend and series properties. Those
 * methods sort each series by comparing its ChartType with name lists from StringDecoder.Decode: a
 * four-name group tested first, a six-name group, a two-name group and, in some styles, a
 * three-name group. CreatePaletteSwatch maps a style to a palette on its own and paints up to six
 * palette stripes into a 16x16 bitmap.
 */
namespace ChartCommands
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Text;

	/// <summary>
	/// <b>ChartThemes</b> class applies predefined appearance styles to a chart.
	/// </summary>
	internal class ChartThemes
	{
		#region "Methods"

		#region "Appearance methods"

		/// <summary>
		/// This method can be called in the Page_Load event to load
		/// pre-built chart design selected by a user. Added designs are stored
		/// in hidden <b>ChartAppearance</b> and <b>CustomAppearance</b> control
		/// properties.
		/// </summary>
		/// <param name="chart">Chart control reference.</param>
        public static void LoadAppearance(Dundas.Charting.WebControl.Chart chart)
        {
            // Load Appearance changes
            if (String.Empty != chart.ChartAppearance)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException when the stored
                // text is not a ChartAppearanceStyle member name, so the text must match a name
                // exactly, as the appearance.ToString() value that ApplyAppearance writes back
                // does. When ChartAppearance is empty, the custom settings below are skipped as
                // well, because that block is nested inside this one.
                Dundas.Charting.WebControl.Commands.ChartAppearanceStyle appearance = (Dundas.Charting.WebControl.Commands.ChartAppearanceStyle)Enum.Parse(typeof(Dundas.Charting.WebControl.Commands.ChartAppearanceStyle), chart.ChartAppearance);

                // Set the appearance style
                ApplyAppearance(chart, appearance);

                // Set custom appearance attributes
                if (String.Empty != chart.CustomAppearance)
                {
                    // Convert base 64 encoded form-field to the string using the UTF-8 encoding
                    StringBuilder content = new StringBuilder();
                    // The saved custom settings are base64 text that decodes to UTF-8 bytes;
                    // invalid base64 throws a FormatException.
                    content.Append(System.Text.Encoding.UTF8.GetChars(Convert.FromBase64String(chart.CustomAppearance)));

                    // Initialize new string reader
                    StringReader sr = new StringReader(content.ToString());

                    // Set naming template
                    chart.Serializer.SerializableContent = chart.CustomAppearanceContent;

                    // Load appearance attributes from string
                    chart.Serializer.Load(sr);
                    // The custom-appearance template is cleared right after Load so it filters
                    // only this one load. The style was applied first because ApplyAppearance runs
                    // Serializer.Reset; loading the custom text afterwards lets it override the
                    // style instead of being wiped by that reset.
                    chart.Serializer.SerializableContent = String.Empty;
                }
            }
        }

		/// <summary>
		/// Method returns an image showing colors used for specific predefined style. 
		/// Provided image is 16 x 16 pixels and can be used on the web page.
		/// </summary>
		/// <param name="chart">Chart control reference.</param>
		/// <param name="appearance">Chart Appearance style.</param>
		/// <returns>Returns image</returns>
		public static System.Drawing.Image CreatePaletteSwatch(Dundas.Charting.WebControl.Chart chart, Dundas.Charting.WebControl.Commands.ChartAppearanceStyle appearance)
		{
            // Create new bitmap
            Bitmap bmp = new Bitmap(16, 16);

            // Initialize new graphics class
            using (Graphics g = Graphics.FromImage((Image)bmp))
            {
                // Set palette
                Dundas.Charting.WebControl.ChartColorPalette cp = Dundas.Charting.WebControl.ChartColorPalette.Default;
                // Any style without a case here, Default included, keeps the Default palette
                // chosen above, so the swatch still renders rather than failing.
                switch (appearance)
                {
                    // Each case picks the same palette the matching Apply method assigns to
                    // chart.Palette, so the swatch previews the colors the applied style actually
                    // uses.
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.AcidWash:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.AcidWash;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.ArtDeco:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.ArtDeco;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Berry:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Berry;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Chocolate:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Chocolate;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Dundas:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Dundas;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.DundasDark:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.DundasDark;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.EarthTones:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.EarthTones;
                        break;
                    // Enum and palette names differ here; ApplyExcelLike sets the same Excel
                    // palette, which keeps swatch and chart in step.
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.ExcelLike:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Excel;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Fire:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Fire;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.GrayScale:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.GrayScale;
                        break;
                    // GreenBlue previews the SeaGreen palette, the one ApplyGreenBlue assigns.
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.GreenBlue:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.SeaGreen;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Kindergarten:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Kindergarten;
                        break;
                    // LightSteelBlue previews the Pastel palette, matching ApplyLightSteelBlue.
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.LightSteelBlue:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Pastel;
                        break;
                    // LightBeige previews the Light palette, matching ApplyLightBeige.
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.LightBeige:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Light;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.MidDay:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.MidDay;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.MilkShake:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.MilkShake;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.RainbowVapors:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.RainbowVapors;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.SemiTransparent:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.SemiTransparent;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Tanzanite:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Tanzanite;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Vegas:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Vegas;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.WaterLilies:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.WaterLilies;
                        break;
                    case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Tan:
                        cp = Dundas.Charting.WebControl.ChartColorPalette.Tan;
                        break;					
                }

                // Get palette colors
                Color[] colors = Dundas.Charting.WebControl.Utilities.ChartPaletteColors.GetPaletteColors(cp);
                // The stripe count equals the palette size but is capped at six, so in the
                // 16-pixel bitmap each stripe is at least about 2.67 pixels wide; palettes of six
                // or fewer colors get one stripe per color.
                int width = colors.Length;
                if (width > 6)
                {
                    width = 6;
                }
                // Integer division spreads the six samples over longer palettes: 18 colors give 18
                // / 6 = 3 and sample indexes 0, 3, 6, 9, 12, 15, while 10 colors give 1 and show
                // only the first six. Since (width - 1) * widthRatio is at most (width - 1) *
                // colors.Length / width, the sampled index always stays below colors.Length.
                int widthRatio = colors.Length / width;

                // Draw palette rectangles
                RectangleF rect = new Rectangle(new Point(0, 0), bmp.Size);
                // rect1 is the moving stripe; it starts at the left edge with the bitmap's full
                // height.
                RectangleF rect1 = rect;
                // rect.Width is a float, so this divides in floating point: 16 / 6 gives about
                // 2.667 rather than the integer 2.
                rect1.Width = (float)(rect.Width / width);
                // Stripes are painted left to right. After the loop a one-pixel black outline is
                // drawn at Width - 1 and Height - 1 so it stays inside the 16x16 area, and the
                // bitmap, which the using block does not dispose, is returned for the caller to
                // own.
                for (int index = 0; index < width; index++)
                {
                    // The last stripe is stretched to the right edge so float rounding cannot
                    // leave an unpainted sliver: with six stripes X reaches about 13.333, and the
                    // final width becomes 16 - 13.333 = 2.667.
                    if (index == width - 1)
                        rect1.Width = rect.Right - rect1.X;
                    // Each brush is disposed right after its fill; the color is the sampled
                    // palette entry, index times widthRatio.
                    using (SolidBrush sb = new SolidBrush(colors[index * widthRatio]))
                        g.FillRectangle(sb, rect1);
                    // The next stripe starts where this one ended, so stripes abut without gaps or
                    // overlap.
                    rect1.X = rect1.Right;
                    // The nominal width is restored every pass because the last-stripe branch may
                    // have changed it.
                    rect1.Width = (float)(rect.Width / width);
                }

                // Draw rectangle
                g.DrawRectangle(Pens.Black, 0, 0, bmp.Width - 1, bmp.Height - 1);
            }

            // Return the image
            return bmp;
		}

		#endregion

		#endregion

		#region "Static methods"

		#region "Appearance styles methods"

		/// <summary>
		/// Set specific chart appearance.
		/// </summary>
		/// <param name="chart">Chart control reference.</param>
		/// <param name="appearance">Appearance style to set.</param>
		public static void ApplyAppearance(Dundas.Charting.WebControl.Chart chart, Dundas.Charting.WebControl.Commands.ChartAppearanceStyle appearance)
		{
			// Reset color table
			chart.ResetColorTable();

			// Do nothing if appearance is set to default
			if (appearance == Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Default)
				return;

			// Set Appearance 
			chart.ChartAppearance = appearance.ToString();

			// Reset series border colors
			foreach (Dundas.Charting.WebControl.Series series in chart.Series)
            {
                // Each series loses the first key, which several style methods assign right after
                // this reset. Removing it here means a style that never sets the key leaves it
                // unset instead of inheriting the previous style's value. The IsAttributeSet test
                // limits the delete to series that actually carry the key.
                if (series.IsAttributeSet(StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")))
				{
                    series.DeleteAttribute(StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ"));
				}
                // Same removal for the second key, which the style methods set only for their
                // two-name group, so switching style or series type does not leave it behind.
                if (series.IsAttributeSet(StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")))
				{
                    series.DeleteAttribute(StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ"));
				}

				// Set gradient type
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
			}

			// Just in case if the Serializer naming template
			// was changed by ResetAppearance call then update it.
            chart.Serializer.SerializableContent = StringDecoder.Decode("ᒓᒗᒷᓊᓖᓎᒕᒉᒓᒗᒫᓊᓌᓔᒓᒕᒉᒓᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒓᒗᒵᓒᓗᓎᒓᒕᒉᒓᒗᒹᓊᓕᓎᓝᓝᓎᒕᒉᒓᒗᒯᓘᓗᓝᒓᒕᒉᒓᒗᒬᓘᓕᓘᓛᒕᒉᒓᒗᒼᓑᓊᓍᓘᓠᒓᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒬᓘᓕᓘᓛᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒕᒉᒓᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒽᓛᓊᓗᓜᓙᒬᓘᓕᓘᓛᒕᒉᒓᒗᒪᓗᓝᓒᒪᓕᓒᓊᓜᓒᓗᓐᒕᒉᒓᒗᒯᓘᓗᓝᒬᓘᓕᓘᓛᒕᒉᒓᒗᒫᓘᓛᓍᓎᓛᒼᓔᓒᓗᒕᒉᒓᒗᒼᓔᓒᓗᒼᓝᓢᓕᓎᒓ");
            // The second template lists what to exclude; together with the first it narrows the
            // following Reset to the selected property set. Editing either template changes which
            // properties a style switch clears.
            chart.Serializer.NonSerializableContent = StringDecoder.Decode("ᒼᓞᓋᒪᓡᓒᓜᒗᒷᓊᓖᓎᒕᒉᒬᓑᓊᓛᓝᒗᓀᓒᓍᓝᓑᒕᒉᒬᓑᓊᓛᓝᒗᒱᓎᓒᓐᓑᓝᒕᒉᒬᓑᓊᓛᓝᒗᒼᓒᓣᓎᒕᒉᒼᓎᓛᓒᓎᓜᒗᒹᓘᓒᓗᓝᓜᒕᒉᒭᓊᓝᓊᒹᓘᓒᓗᓝᒗᒓᒕᒉᒓᒗᒾᓗᓞᓜᓎᓍᒬᓘᓕᓘᓛᒕᒉᒓᒗᒯᓘᓗᓝᒕᒉᒓᒗᒯᓘᓗᓝᒪᓗᓐᓕᓎᒕᒉᒓᒗᒯᓛᓊᓖᓎᒓᒕᒉᒓᒗᒹᓊᓐᓎᒬᓘᓕᓘᓛᒓᒕᒉᒓᒗᒵᓎᓐᓎᓗᓍᓜᒕᒉᒓᒗᒬᓞᓜᓝᓘᓖᒲᓝᓎᓖᓜᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒷᓊᓖᓎᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒫᓊᓌᓔᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒫᓘᓛᓍᓎᓛᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒵᓒᓗᓎᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒯᓘᓗᓝᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒼᓑᓊᓍᓘᓠᒓᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒶᓊᓛᓔᓎᓛᒲᓖᓊᓐᓎᒽᓛᓊᓗᓜᓙᒬᓘᓕᓘᓛᒕᒉᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒗᒯᓘᓗᓝᒬᓘᓕᓘᓛ");
            // Reset returns the selected properties to their defaults so every style starts from a
            // common base instead of stacking on the previous style's colors, gradients and
            // borders. It must run before the switch below, or it would erase the style just
            // applied.
            chart.Serializer.Reset();

			// Reset naming template
			chart.Serializer.SerializableContent = StringDecoder.Decode("");
            // Both templates are reassigned immediately after the Reset so the filters chosen for
            // it do not stay in force for later serializer use, such as the custom load in
            // LoadAppearance, which sets its own template.
            chart.Serializer.NonSerializableContent = StringDecoder.Decode("");

            // Exactly one style method runs. Default already returned above, and a value with no
            // case here leaves the chart in its reset state with only ChartAppearance updated.
            switch (appearance)
            {
                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.AcidWash:
                    ApplyAcidWash(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.ArtDeco:
                    ApplyArtDeco(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Berry:
                    ApplyBerry(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Chocolate:
                    ApplyChocolate(chart);
                    break;

                // The Dundas and DundasDark members map to ApplyBrandStyle and
                // ApplyBrandDarkStyle; the method names differ from the enum names.
                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Dundas:
                    ApplyBrandStyle(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.DundasDark:
                    ApplyBrandDarkStyle(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.EarthTones:
                    ApplyEarthTones(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.ExcelLike:
                    ApplyExcelLike(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Fire:
                    ApplyFire(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.GrayScale:
                    ApplyGrayScale(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.GreenBlue:
                    ApplyGreenBlue(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Kindergarten:
                    ApplyKindergarten(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.LightSteelBlue:
                    ApplyLightSteelBlue(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.LightBeige:
                    ApplyLightBeige(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.MilkShake:
                    ApplyMilkShake(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.RainbowVapors:
                    ApplyRainbowVapors(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.SemiTransparent:
                    ApplySemiTransparent(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Tanzanite:
                    ApplyTanzanite(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Tan:
                    ApplyTan(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.Vegas:
                    ApplyVegas(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.WaterLilies:
                    ApplyWaterLilies(chart);
                    break;

                case Dundas.Charting.WebControl.Commands.ChartAppearanceStyle.MidDay:
                    ApplyMidDay(chart);
                    break;
            }
        }
		#endregion

		#region "Custom appearance methods"
		#region "Tan"
		/// <summary>
		/// Tan style: near-white chart, white areas graded top to bottom to antique white, faint
		/// black grids on the primary axes and white secondary axes. Series in the four-name group
		/// get only a border and the first key; the six-name group drops its shadow and gets a
		/// top-bottom gradient; the two-name group gets no gradient and the second key.
		/// </summary>
		private static void ApplyTan(Dundas.Charting.WebControl.Chart chart)
		{
			// Set chart
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Tan;
            // Three-argument FromArgb is fully opaque, so 250, 250, 250 is a solid near-white
            // background.
            chart.BackColor = Color.FromArgb(250, 250, 250);
            chart.BackGradientEndColor = Color.Lavender;
            // A two-pixel silver solid outline frames the whole chart.
            chart.BorderLineColor = Color.Silver;
			chart.BorderLineWidth = 2;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = Color.SteelBlue;
            // Four-argument FromArgb puts alpha first: 100 of 255 is black at about 39 percent
            // opacity, so the frame border darkens whatever lies beneath it.
            chart.BorderSkin.FrameBorderColor = Color.FromArgb(100, 0, 0, 0);
            chart.BorderSkin.FrameBackGradientEndColor = Color.LightBlue;
            chart.BorderSkin.PageColor = Color.Transparent;
            chart.BorderSkin.FrameBorderWidth = 2;
            // The toolbar gets an embossed skin with a slate-gray border, independent of the
            // chart's own skin style, which this style leaves as the reset set it.
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BorderColor = Color.LightSlateGray;

            // The 3D tests in this loop yield the same value on both sides, so 2D and 3D areas
            // receive identical settings in this style.
            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? Color.White : Color.White;
                // The top-bottom gradient runs from the white back color to the antique-white end
                // color set next.
                chartArea.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                chartArea.BackGradientEndColor = System.Drawing.Color.AntiqueWhite;
                // White at alpha 50 gives a barely visible area border.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? Color.FromArgb(50, Color.White) : Color.FromArgb(50, Color.White);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                chartArea.BorderWidth = 0;

                // Primary axis lines and labels use alpha 220 black, major grids alpha 40 at two
                // pixels, minor grids alpha 70, tick marks alpha 100, so the axis line stands out
                // and the wide major grid stays faint.
                chartArea.AxisX.LineColor = Color.FromArgb(220, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineColor = Color.FromArgb(40, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineWidth = 2;
                chartArea.AxisX.MinorGrid.LineColor = Color.FromArgb(70, 0, 0, 0);

                chartArea.AxisX.MajorTickMark.LineColor = Color.FromArgb(100, 0, 0, 0);

                // Minor tick marks are shortened to size 2 on the X axis; the Y axis gets the same
                // below.
                chartArea.AxisX.MinorTickMark.Size = 2;
                chartArea.AxisX.MinorTickMark.LineColor = Color.FromArgb(100, 0, 0, 0);

                chartArea.AxisX.LabelStyle.FontColor = Color.FromArgb(220, 0, 0, 0);

                chartArea.AxisY.LineColor = Color.FromArgb(220, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineColor = Color.FromArgb(40, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineWidth = 2;
                chartArea.AxisY.MinorGrid.LineColor = Color.FromArgb(70, 0, 0, 0);

                chartArea.AxisY.MajorTickMark.LineColor = Color.FromArgb(100, 0, 0, 0);

                chartArea.AxisY.MinorTickMark.Size = 2;
                chartArea.AxisY.MinorTickMark.LineColor = Color.FromArgb(100, 0, 0, 0);

                chartArea.AxisY.LabelStyle.FontColor = Color.FromArgb(220, 0, 0, 0);

                // The secondary axes use white and translucent white, the reverse of the dark
                // scheme on the primary axes.
                chartArea.AxisX2.LineColor = Color.White;
                chartArea.AxisX2.MajorGrid.LineColor = Color.FromArgb(150, 255, 255, 255);
                chartArea.AxisX2.MinorGrid.LineColor = Color.FromArgb(100, 255, 255, 255);

                chartArea.AxisX2.MajorTickMark.LineColor = Color.White;

                chartArea.AxisX2.MinorTickMark.LineColor = Color.White;

                chartArea.AxisX2.LabelStyle.FontColor = Color.White;

                chartArea.AxisY2.LineColor = Color.White;
                chartArea.AxisY2.MajorGrid.LineColor = Color.FromArgb(150, 255, 255, 255);
                chartArea.AxisY2.MinorGrid.LineColor = Color.FromArgb(100, 255, 255, 255);

                chartArea.AxisY2.MajorTickMark.LineColor = Color.White;

                chartArea.AxisY2.MinorTickMark.LineColor = Color.White;

                chartArea.AxisY2.LabelStyle.FontColor = Color.White;
            }

			// Set legends
			foreach ( Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends get an opaque pale blue background, a slate-gray border and a one-pixel
				// shadow.
				legend.BackColor = Color.FromArgb(237, 244, 247);
				legend.BorderColor = Color.LightSlateGray;
				legend.ShadowOffset = 1;
			}

			// Set series
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				// Series are visited by index; the loop only reads the collection, so its count
				// does not change during the pass.
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Every series, whatever its type, gets a translucent black border at alpha 100.
				series.BorderColor = Color.FromArgb(100, 0, 0, 0);

                // The first key, which ApplyAppearance removed earlier, is set for every series
                // before the type tests, so all types carry it.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒵᓒᓐᓑᓝᒽᓘᒭᓊᓛᓔ");

                // A series whose ChartType equals any name of the four-name group skips both
                // branches below. String.Compare here is case-sensitive, so a type name differing
                // only in letter case is not treated as a match.
                if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                {
                    // Six-name group: these series lose their shadow and get a top-bottom
                    // gradient.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                             String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                             String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                             String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                             String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
                        // Shadow offset 0 removes the series shadow for this group.
                        series.ShadowOffset = 0;
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                    }
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
                        // Two-name group: the gradient is cleared and the second key is set, the
                        // same key ApplyAppearance deletes before any style runs.
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                        series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                    }
                }
			}
		}
		#endregion

		#region "Tanzanite"
		/// <summary>
		/// Tanzanite style: gray-green chart and toolbar, lighter green areas with dashed primary
		/// grids, embossed border skin. Series handling matches Tan: translucent border and first
		/// key for all, then under the four-name guard a top-bottom gradient without shadow for the
		/// six-name group and no gradient plus the second key for the two-name group.
		/// </summary>
		private static void ApplyTanzanite(Dundas.Charting.WebControl.Chart chart)
		{
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Tanzanite;
            // The toolbar below reuses this exact color, so the two blend.
            chart.BackColor = Color.FromArgb(200, 215, 200);
            chart.BorderLineColor = Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = Color.LightBlue;
            // The page color behind the embossed skin is white smoke rather than transparent as in
            // Tan.
            chart.BorderSkin.PageColor = Color.WhiteSmoke;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BackColor = Color.FromArgb(200, 215, 200);
            chart.UI.Toolbar.BorderColor = Color.LightSlateGray;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Areas are a lighter opaque green than the chart background, whether 3D or not.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? Color.FromArgb(220, 235, 220) : Color.FromArgb(220, 235, 220);
                chartArea.BackGradientEndColor = Color.FromArgb(237, 237, 247);
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? Color.LightSlateGray : Color.LightSlateGray;
                // A one-pixel area shadow matches the legend shadow set below.
                chartArea.ShadowOffset = 1;

                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                chartArea.AxisX.MajorGrid.LineColor = Color.FromArgb(100, 0, 0, 0);
                // Major grids on both primary axes are dashed at alpha 100; minor grids sit at
                // alpha 25, barely visible.
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX.MinorGrid.LineColor = Color.FromArgb(25, 0, 0, 0);

                chartArea.AxisY.MajorGrid.LineColor = Color.FromArgb(100, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MinorGrid.LineColor = Color.FromArgb(25, 0, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends use the same pale blue, slate border and one-pixel shadow as the Tan
				// style.
				legend.BackColor = Color.FromArgb(237, 244, 247);
				legend.BorderColor = Color.LightSlateGray;
				legend.ShadowOffset = 1;
			}

			// Set series
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Translucent black border at alpha 100 for every series.
				series.BorderColor = Color.FromArgb(100, 0, 0, 0);

                // Every series carries the first key with the same value Tan uses.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒵᓒᓐᓑᓝᒽᓘᒭᓊᓛᓔ");

                // The four-name group skips the branches below and keeps only the border and key
                // just set.
                if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
                        series.ShadowOffset = 0;
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                    }
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
                        // Two-name group: no gradient and the second key set.
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                        series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                    }
                }
			}
		}
		#endregion

		#region "Vegas"
		/// <summary>
		/// Vegas style: black chart, dark gray areas, white axes, labels and legend text. Every
		/// series first gets shadow 1, a translucent white border, a vertical-center gradient and
		/// the first key; an if/else chain then gives the four-name group a horizontal-center
		/// gradient, removes the six-name group's shadow, and for the two-name group clears the
		/// gradient, sets the second key and gives its own area a white border.
		/// </summary>
		private static void ApplyVegas(Dundas.Charting.WebControl.Chart chart)
		{
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Vegas;
            // The black background is why axes, labels and legend text below are all white.
            chart.BackColor = System.Drawing.Color.Black;
            chart.BackGradientEndColor = System.Drawing.Color.Lavender;
            chart.BorderLineColor = System.Drawing.Color.DimGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            // Two-pixel dim gray outline around the chart.
            chart.BorderLineWidth = 2;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            chart.BorderSkin.PageColor = System.Drawing.Color.Transparent;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Wall width 0 removes the thickness of 3D walls.
                chartArea.Area3DStyle.WallWidth = 0; 
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.DarkGray : System.Drawing.Color.DarkGray;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(50, System.Drawing.Color.White) : System.Drawing.Color.FromArgb(50, System.Drawing.Color.White);
                // Area borders get width 0 here; a two-name series can raise its own area back to
                // width 1 further down.
                chartArea.BorderWidth = 0;

                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // White axis line, tick marks and labels keep the X axis readable on the dark gray
                // area.
                chartArea.AxisX.LineColor = System.Drawing.Color.White;
                // White grids at alpha 150 for major and 100 for minor lines.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.White);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisX.MinorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisX.LabelStyle.FontColor = System.Drawing.Color.White;

                // The Y axis gets the same white scheme as the X axis.
                chartArea.AxisY.LineColor = System.Drawing.Color.White;
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.White);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisY.MinorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisY.LabelStyle.FontColor = System.Drawing.Color.White;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // A transparent legend lets the black chart show through; the white font set below
                // keeps its text readable.
                legend.BackColor = System.Drawing.Color.Transparent;
                legend.BorderColor = System.Drawing.Color.FromArgb(165, System.Drawing.Color.White);
                // The gradient end is white at alpha 160.
                legend.BackGradientEndColor = System.Drawing.Color.FromArgb(160, System.Drawing.Color.White);
                legend.BorderColor = System.Drawing.Color.FromArgb(165, System.Drawing.Color.White);
                // White legend text matches the axis labels.
                legend.FontColor = System.Drawing.Color.White;
            }

			// Set series
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Default shadow for every series; the six-name branch removes it.
				series.ShadowOffset = 1;
				// Series borders are white at alpha 180, visible against the dark background.
				series.BorderColor = Color.FromArgb(180, 255, 255, 255);
                // Vertical-center gradient is the default; the chain below replaces it for the
                // four-name and two-name groups.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.VerticalCenter;

                // First key with the same value the Tan style uses.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒵᓒᓐᓑᓝᒽᓘᒭᓊᓛᓔ");

                // Four-name group: only the gradient changes, to horizontal-center.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group keeps its gradient and loses only the shadow.
                    series.ShadowOffset = 0;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient removed and second key set.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                    series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
					// Only a series assigned to a named area touches that area, and
					// chart.ChartAreas is indexed by that name, so the change reaches the series's
					// own area and no other. The area loop above set BorderWidth 0, so this is
					// where such an area regains a one-pixel white border.
					if (series.ChartArea != "")
					{
						chart.ChartAreas[series.ChartArea].BorderWidth = 1;
						chart.ChartAreas[series.ChartArea].BorderColor = Color.White;
					}
				}
			}
		}
		#endregion

		#region "AcidWash"
		/// <summary>
		/// AcidWash style: diagonal chart gradient ending in light steel blue, opaque white areas
		/// with slate borders, and series graded top to bottom toward white. No attribute keys are
		/// set. A series in the two-name group makes every chart area transparent, not only its
		/// own, so one such series changes every area.
		/// </summary>
		private static void ApplyAcidWash(Dundas.Charting.WebControl.Chart chart)
		{
            // AcidWash
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.AcidWash;
            // DiagonalLeft gradient across the chart background toward light steel blue.
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            chart.BackGradientEndColor = System.Drawing.Color.LightSteelBlue;
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;

            // The toolbar border style is NotSet and its background transparent, so it takes on
            // the chart gradient.
            chart.UI.Toolbar.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.NotSet;
            chart.UI.Toolbar.BackColor = System.Drawing.Color.Transparent;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Four-argument FromArgb with alpha 255 is opaque white.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(255, 255, 255, 255) : System.Drawing.Color.FromArgb(255, 255, 255, 255);
                chartArea.BackGradientEndColor = System.Drawing.Color.White;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.LightSlateGray : System.Drawing.Color.LightSlateGray;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // Area shadows are removed.
                chartArea.ShadowOffset = 0;

                // Grids are black at alpha 65 for major and 30 for minor lines on both primary
                // axes.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);

                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends are white at alpha 50 with a slate-gray border.
                legend.BackColor = System.Drawing.Color.FromArgb(50, 255, 255, 255);
                legend.BorderColor = System.Drawing.Color.LightSlateGray;
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Opaque dark gray border, 64, 64, 64.
                series.BorderColor = Color.FromArgb(64, 64, 64);
                // White end color used by whichever gradient the series ends up with.
                series.BackGradientEndColor = Color.White;

                // Top-bottom gradient is the default; the chain below replaces it for the
                // four-name group and clears it for the two-name group.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                // Explicit one-pixel border for every series.
                series.BorderWidth = 1;
                // Four-name group: diagonal-right gradient instead of top-bottom.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Four-name series get a DiagonalRight gradient.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalRight;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient cleared.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;

                    // Every area of the chart is cleared, not just the series's own; with several
                    // such series the loop repeats the same assignments with no further effect.
                    foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
                    {
                        // Transparent background and border let the chart gradient show behind the
                        // area.
                        chartArea.BackColor = System.Drawing.Color.Transparent;
                        chartArea.BorderColor = System.Drawing.Color.Transparent;
                    }
                }
            }
        }
		#endregion

		#region "ArtDeco"
		/// <summary>
		/// ArtDeco style: vertically hatched chart with a top-bottom gradient, dashed two-pixel
		/// area borders, grids and legend borders, and series hatched with wide upward diagonals.
		/// Series set the first key to a different value than most styles (MilkShake uses the same
		/// one); the if/else chain then picks the gradient, and the two-name group makes all chart
		/// areas transparent.
		/// </summary>
		private static void ApplyArtDeco(Dundas.Charting.WebControl.Chart chart)
		{
            // ArtDeco
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.ArtDeco;
            chart.BackColor = System.Drawing.Color.FromArgb(190, 220, 215);
            // A vertical hatch is drawn over the chart background.
            chart.BackHatchStyle = Dundas.Charting.WebControl.ChartHatchStyle.Vertical;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
            // The gradient runs top to bottom toward a slightly darker teal.
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(180, 210, 210);
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            // Alice blue page color with a raised border skin on both chart and toolbar.
            chart.BorderSkin.PageColor = System.Drawing.Color.AliceBlue;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Raised;
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Raised;
            chart.UI.Toolbar.BorderColor = System.Drawing.Color.LightSlateGray;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Pale blue at alpha 220, nearly opaque.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(220, 230, 240, 255) : System.Drawing.Color.FromArgb(220, 230, 240, 255);
                // The gradient end has alpha 0, so each area fades from mostly opaque pale blue to
                // fully transparent.
                chartArea.BackGradientEndColor = System.Drawing.Color.FromArgb(0, 230, 240, 255);
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.LightSlateGray : System.Drawing.Color.LightSlateGray;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // Area borders two pixels wide.
                chartArea.BorderWidth = 2;
                // Assigned after the Solid choice above, so ArtDeco areas end up with dashed
                // borders.
                chartArea.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.ShadowOffset = 0;

                // Major grids are dashed black at alpha 30 and two pixels wide, minor grids alpha
                // 10, tick marks alpha 150 and 75, labels alpha 180.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX.MajorGrid.LineWidth = 2;
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(10, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineWidth = 2;
                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(150, 0, 0, 0);
                chartArea.AxisX.MajorTickMark.LineWidth = 2;
                chartArea.AxisX.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
                chartArea.AxisX.LabelStyle.FontColor = System.Drawing.Color.FromArgb(180, 0, 0, 0);

                // The Y axis repeats the X axis settings.
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MajorGrid.LineWidth = 2;
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(10, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineWidth = 2;
                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(150, 0, 0, 0);
                chartArea.AxisY.MajorTickMark.LineWidth = 2;
                chartArea.AxisY.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
                chartArea.AxisY.LabelStyle.FontColor = System.Drawing.Color.FromArgb(180, 0, 0, 0);
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends mirror the area color, with a dashed two-pixel slate border and a
                // translucent white gradient end.
                legend.BackColor = System.Drawing.Color.FromArgb(220, 230, 240, 255);
                legend.BorderColor = System.Drawing.Color.LightSlateGray;
                legend.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                legend.BorderWidth = 2;
                legend.BackGradientEndColor = System.Drawing.Color.FromArgb(180, 255, 255, 255);
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Every series gets a one-pixel shadow in black at alpha 64.
                series.ShadowOffset = 1;
                series.ShadowColor = Color.FromArgb(64, 0, 0, 0);
                // Series borders are dashed black at alpha 50.
                series.BorderColor = Color.FromArgb(50, 0, 0, 0);
                series.BackGradientEndColor = Color.White;
                series.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                // Every series is hatched with wide upward diagonals; no branch below removes it.
                series.BackHatchStyle = Dundas.Charting.WebControl.ChartHatchStyle.WideUpwardDiagonal;

                // First key set to the value ArtDeco and MilkShake share, which differs from the
                // one used by Tan and others.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓢᓕᓒᓗᓍᓎᓛ");

                // Four-name group: horizontal-center gradient.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient cleared; the hatch set above stays.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;

                    // Every area is made transparent, as in AcidWash.
                    foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
                    {
                        chartArea.BackColor = System.Drawing.Color.Transparent;
                        chartArea.BorderColor = System.Drawing.Color.Transparent;
                    }
                }
            }
        }
		#endregion

		#region "Brand dark"
		/// <summary>
		/// Dark blue-gray variant: gray-blue chart, light slate gray areas with dotted faint white
		/// borders, white axis lines and labels, and silver secondary grids. Grid opacity depends
		/// on 3D: 3D areas get alpha 100 and 50, 2D areas 150 and 75. Series get white borders, no
		/// gradient and the first key; under the four-name guard the six-name group loses its
		/// shadow and the two-name group sets the second key and clears every area.
		/// </summary>
		private static void ApplyBrandDarkStyle(Dundas.Charting.WebControl.Chart chart)
		{
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.DundasDark;
            // Opaque gray-blue chart that grades toward white.
            chart.BackColor = System.Drawing.Color.FromArgb(150, 165, 180);
            chart.BackGradientEndColor = System.Drawing.Color.White;
            // Dark blue 26, 59, 105 is reused for the toolbar border.
            chart.BorderLineColor = System.Drawing.Color.FromArgb(26, 59, 105);
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.CornflowerBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.CornflowerBlue;
            // Gray page color around an embossed border skin.
            chart.BorderSkin.PageColor = System.Drawing.Color.Gray;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            // The toolbar's skin page color is transparent, unlike the chart's gray.
            chart.UI.Toolbar.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BorderColor = System.Drawing.Color.FromArgb(26, 59, 105);
            chart.UI.Toolbar.BackColor = System.Drawing.Color.FromArgb(180, 195, 210);

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Light slate gray area background in both 2D and 3D.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.LightSlateGray : System.Drawing.Color.LightSlateGray;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(50, 255, 255, 255) : System.Drawing.Color.FromArgb(50, 255, 255, 255);
                // Dotted one-pixel borders in white at alpha 50.
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Dot : Dundas.Charting.WebControl.ChartDashStyle.Dot;
                chartArea.BorderWidth = 1;

                chartArea.AxisX.LineColor = System.Drawing.Color.White;
                // The 3D flag selects fainter grids for 3D areas: alpha 100 instead of 150 for
                // major lines and 50 instead of 75 for minor lines.
                chartArea.AxisX.MajorGrid.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(100, 255, 255, 255) : System.Drawing.Color.FromArgb(150, 255, 255, 255);
                chartArea.AxisX.MinorGrid.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(50, 255, 255, 255) : System.Drawing.Color.FromArgb(75, 255, 255, 255);
                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisX.MinorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisX.LabelStyle.FontColor = System.Drawing.Color.White;

                // Secondary X axis grids are opaque silver.
                chartArea.AxisX2.MajorGrid.LineColor = System.Drawing.Color.Silver;
                chartArea.AxisX2.MinorGrid.LineColor = System.Drawing.Color.Silver;

                chartArea.AxisY.LineColor = System.Drawing.Color.White;
                // The Y axis uses the same 3D-dependent grid opacity as the X axis.
                chartArea.AxisY.MajorGrid.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(100, 255, 255, 255) : System.Drawing.Color.FromArgb(150, 255, 255, 255);
                chartArea.AxisY.MinorGrid.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(50, 255, 255, 255) : System.Drawing.Color.FromArgb(75, 255, 255, 255);
                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisY.MinorTickMark.LineColor = System.Drawing.Color.White;
                chartArea.AxisY.LabelStyle.FontColor = System.Drawing.Color.White;

                // Secondary Y axis grids are silver as well.
                chartArea.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Silver;
                chartArea.AxisY2.MinorGrid.LineColor = System.Drawing.Color.Silver;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends share the area color, with a two-pixel white border at alpha 200 and a
                // translucent white gradient end.
                legend.BackColor = System.Drawing.Color.LightSlateGray;
                legend.BorderColor = System.Drawing.Color.FromArgb(200, 255, 255, 255);
                legend.BorderWidth = 2;
                legend.BackGradientEndColor = System.Drawing.Color.FromArgb(180, 255, 255, 255);
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // White series borders at alpha 180.
                series.BorderColor = Color.FromArgb(180, 255, 255, 255);
                // No gradient for any series in this style.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                series.BackGradientEndColor = Color.Gray;

                // First key set for every series.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒵᓒᓐᓑᓝᒽᓘᒭᓊᓛᓔ");

                // The four-name group skips everything below.
                if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                {
                    // Six-name group: only the shadow is removed.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
                        series.ShadowOffset = 0;
                    }
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
                        // Two-name group: second key set, gradient cleared, and every area made
                        // transparent.
                        series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;

                        // All areas are cleared, not only the series's own.
                        foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
                        {
                            chartArea.BackColor = System.Drawing.Color.Transparent;
                            chartArea.BorderColor = System.Drawing.Color.Transparent;
                        }
                    }
                }
            }
        }
		#endregion

		#region "RainbowVapors"
		/// <summary>
		/// RainbowVapors style: opaque blue-gray chart and toolbar, pale blue areas and legends
		/// with two-pixel shadows and dark translucent borders, axes in graded black alphas. Series
		/// get translucent shadows and borders and a top-bottom gradient; the if/else chain gives
		/// the four-name group a horizontal-center gradient and gives the two-name group no
		/// gradient plus the second key.
		/// </summary>
		private static void ApplyRainbowVapors(Dundas.Charting.WebControl.Chart chart)
		{
            // RainbowVapors
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.RainbowVapors;
            // The toolbar below uses the same color so it blends with the chart.
            chart.BackColor = System.Drawing.Color.FromArgb(160, 175, 190);
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;

            chart.UI.Toolbar.BackColor = System.Drawing.Color.FromArgb(160, 175, 190);
            // Toolbar border style NotSet.
            chart.UI.Toolbar.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.NotSet;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Pale blue areas with a two-pixel shadow.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(214, 223, 235) : System.Drawing.Color.FromArgb(214, 223, 235);
                chartArea.ShadowOffset = 2;
                // Area borders black at alpha 200.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(200, 0, 0, 0) : System.Drawing.Color.FromArgb(200, 0, 0, 0);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;

                // Axis lines and labels at alpha 200, major grids 160, minor grids 50; here major
                // ticks (alpha 50) are lighter than minor ticks (alpha 100).
                chartArea.AxisY.LineColor = System.Drawing.Color.FromArgb(200, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(160, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
                chartArea.AxisY.LabelStyle.FontColor = System.Drawing.Color.FromArgb(200, 0, 0, 0);

                // The X axis mirrors the Y axis values.
                chartArea.AxisX.LineColor = System.Drawing.Color.FromArgb(200, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(160, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
                chartArea.AxisX.LabelStyle.FontColor = System.Drawing.Color.FromArgb(200, 0, 0, 0);
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends match the area color and two-pixel shadow.
                legend.BackColor = System.Drawing.Color.FromArgb(214, 223, 235);
                legend.BorderColor = System.Drawing.Color.FromArgb(200, 0, 0, 0);
                legend.ShadowOffset = 2;
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Series shadows are black at alpha 64 and borders at alpha 150.
                series.ShadowColor = Color.FromArgb(64, 0, 0, 0);
                series.BorderColor = Color.FromArgb(150, 0, 0, 0);
                // Top-bottom gradient is the default; the chain adjusts it by type.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                // Four-name group: horizontal-center gradient.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow, top-bottom gradient kept.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient cleared and second key set.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                    series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                }
            }
        }
		#endregion

		#region "WaterLilies"
		/// <summary>
		/// WaterLilies style: steel-blue diagonal chart gradient, translucent pale blue areas
		/// graded to opaque with dashed grids on both primary axes. Series get dark gray borders, a
		/// vertical-center gradient and the first key; the chain then gives the four-name group a
		/// horizontal-center gradient, the six-name group a top-bottom one without shadow, and the
		/// two-name group no gradient plus the second key.
		/// </summary>
		private static void ApplyWaterLilies(Dundas.Charting.WebControl.Chart chart)
		{
            // WaterLilies
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.WaterLilies;
            chart.BackColor = System.Drawing.Color.LightSteelBlue;
            // Diagonal-left chart gradient toward a light blue.
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(210, 235, 250);
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;

            // Transparent toolbar with border style NotSet.
            chart.UI.Toolbar.BackColor = System.Drawing.Color.Transparent;
            chart.UI.Toolbar.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.NotSet;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Areas start at alpha 100 and grade to an opaque end color, so they become more
                // solid along the gradient.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(100, 235, 245, 255) : System.Drawing.Color.FromArgb(100, 235, 245, 255);
                chartArea.BackGradientEndColor = System.Drawing.Color.FromArgb(235, 245, 255);
                chartArea.BorderColor = System.Drawing.Color.LightSlateGray;
                // This assignment follows the slate-gray one just before it, so areas end with
                // black borders at alpha 200.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(200, 0, 0, 0) : System.Drawing.Color.FromArgb(200, 0, 0, 0);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;

                // Dashed grids on both primary axes: alpha 65 for major lines and 30 for minor
                // lines.
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;

                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends are pale blue at alpha 200 with a slate border.
                legend.BackColor = System.Drawing.Color.FromArgb(200, 235, 245, 255);
                legend.BorderColor = System.Drawing.Color.LightSlateGray;
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Opaque dark gray border, 64, 64, 64.
                series.BorderColor = Color.FromArgb(64, 64, 64);
                // Vertical-center gradient is the default for every series.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.VerticalCenter;

                // First key set for every series.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒵᓒᓐᓑᓝᒽᓘᒭᓊᓛᓔ");

                // Four-name group: horizontal-center gradient.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient cleared and second key set.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                    series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                }
            }
        }
		#endregion

		#region "EarthTones"
		/// <summary>
		/// EarthTones style: sand-colored top-bottom chart gradient, khaki-to-olive frame, and
		/// 3D-dependent area borders that the axis lines copy. Series get shadow 1, dark gray
		/// borders and a vertical-center gradient toward khaki; the chain adjusts the gradient by
		/// type, and the two-name group makes every chart area transparent.
		/// </summary>
		private static void ApplyEarthTones(Dundas.Charting.WebControl.Chart chart)
		{
            // EarthTones
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.EarthTones;
            // The chart grades top to bottom from 220, 210, 175 to a darker 189, 178, 151.
            chart.BackColor = System.Drawing.Color.FromArgb(220, 210, 175);
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(189, 178, 151);
            chart.BorderLineColor = System.Drawing.Color.Gray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            // Frame colors run from khaki to olive.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.Khaki;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.Olive;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White at alpha 50 lightens the sand background inside the areas.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(50, 255, 255, 255) : System.Drawing.Color.FromArgb(50, 255, 255, 255);
                // 3D areas get translucent dark goldenrod (alpha 120) with a solid style; 2D areas
                // get opaque dark gray with style NotSet.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, System.Drawing.Color.DarkGoldenrod) : System.Drawing.Color.FromArgb(64, 64, 64);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;
                // Area shadows removed.
                chartArea.ShadowOffset = 0;

                // Axis lines copy the border color just chosen, so they must be set after it; in
                // 2D all four axis lines become 64, 64, 64 and in 3D translucent goldenrod.
                chartArea.AxisX.LineColor = chartArea.BorderColor;
                chartArea.AxisY.LineColor = chartArea.BorderColor;
                chartArea.AxisX2.LineColor = chartArea.BorderColor;
                chartArea.AxisY2.LineColor = chartArea.BorderColor;

                // Major grids are dashed opaque gray on both primary axes.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.Gray;
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;

                // Minor grids are solid black at alpha 40.
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(40, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Legends use translucent white with a black border at alpha 100.
                legend.BackColor = System.Drawing.Color.FromArgb(50, 255, 255, 255);
                legend.BorderColor = System.Drawing.Color.FromArgb(100, 0, 0, 0);
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Default one-pixel shadow; the six-name branch removes it.
                series.ShadowOffset = 1;
                series.BorderColor = Color.FromArgb(64, 64, 64);
                // Khaki gradient end for every series.
                series.BackGradientEndColor = Color.Khaki;
                // Vertical-center gradient is the default.
                series.BackGradientType = Dundas.Charting.WebControl.GradientType.VerticalCenter;

                // Four-name group: horizontal-center gradient.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow, top-bottom gradient.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: gradient cleared and every area made transparent.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;

                    // All areas are cleared, not only the series's own.
                    foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
                    {
                        chartArea.BackColor = System.Drawing.Color.Transparent;
                        chartArea.BorderColor = System.Drawing.Color.Transparent;
                    }
                }
            }
        }
		#endregion

		#region "LightSteelBlue"
		/// <summary>
		/// LightSteelBlue style uses the Pastel palette, matching the swatch. Areas are lavender
		/// with a two-pixel shadow; 2D areas get no border color or style and black axis lines, 3D
		/// areas a translucent dark gray border and matching axis lines. Series get shadow 2 and
		/// dark gray borders; under the four-name guard the six-name group loses its shadow and the
		/// two-name group makes every area transparent and shadowless.
		/// </summary>
		private static void ApplyLightSteelBlue(Dundas.Charting.WebControl.Chart chart)
		{
            // LightSteelBlue
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Pastel;
            // Light steel blue chart with a slate outline and a steel-blue frame.
            chart.BackColor = System.Drawing.Color.LightSteelBlue;
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                chartArea.BackColor = System.Drawing.Color.Lavender;
                // In 2D the border gets Color.Empty with style NotSet, so no explicit border color
                // or style is chosen; 3D areas get dark gray at alpha 120.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, 64, 64, 64) : System.Drawing.Color.Empty;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;
                // Two-pixel area shadow, matching the legends.
                chartArea.ShadowOffset = 2;

                // The X axis line color is chosen once from the 3D flag and then copied to the
                // other three axes, so those copies must follow this line.
                chartArea.AxisX.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, 64, 64, 64) : System.Drawing.Color.Black;
                chartArea.AxisY.LineColor = chartArea.AxisX.LineColor;
                chartArea.AxisX2.LineColor = chartArea.AxisX.LineColor;
                chartArea.AxisY2.LineColor = chartArea.AxisX.LineColor;

                // Dashed light steel blue major grids on both primary axes.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightSteelBlue;
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightSteelBlue;
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Lavender legends with a gray border and two-pixel shadow.
                legend.BackColor = System.Drawing.Color.Lavender;
                legend.BorderColor = System.Drawing.Color.Gray;
                legend.ShadowOffset = 2;
            }

            // Set series
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Every series starts with a two-pixel shadow and a dark gray border.
                series.ShadowOffset = 2;
                series.BorderColor = Color.FromArgb(64, 64, 64);

                // The four-name group keeps the shadow and border and skips the branches below.
                if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                {
                    // Six-name group: shadow removed.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
                        series.ShadowOffset = 0;
                    }
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
                        // Two-name group: every area becomes transparent and loses its shadow;
                        // series gradients are not touched here.
                        foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
                        {
                            chartArea.BackColor = System.Drawing.Color.Transparent;
                            chartArea.BorderColor = System.Drawing.Color.Transparent;
                            // Removing the area shadow as well keeps a shadow outline from showing
                            // around the now-transparent area.
                            chartArea.ShadowOffset = 0;
                        }
                    }
                }
            }
        }
		#endregion

		#region "GrayScale"
		/// <summary>
		/// GrayScale style: gray chart, silver areas and legends with two-pixel shadows, and series
		/// told apart by hatch patterns. Only series with a named area are styled; each takes the
		/// next hatch value from 1 to 20, cycling, and series in 3D areas drop the hatch while
		/// still using up a value. Type groups then widen borders for a three-name group in 2D,
		/// remove the six-name group's shadow, and clear hatch and own area for the two-name group.
		/// </summary>
		private static void ApplyGrayScale(Dundas.Charting.WebControl.Chart chart)
		{
            // GrayScale
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.GrayScale;
            // Gainsboro chart, dark gray outline, gray-to-silver frame.
            chart.BackColor = System.Drawing.Color.Gainsboro;
            chart.BorderLineColor = System.Drawing.Color.DarkGray;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.Gray;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.Silver;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Silver areas with a two-pixel shadow; borders and axis lines follow the same 3D
                // rule as the LightSteelBlue style.
                chartArea.BackColor = System.Drawing.Color.Silver;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, 64, 64, 64) : System.Drawing.Color.Empty;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;
                chartArea.ShadowOffset = 2;

                // The X axis line color is decided by the 3D flag and then copied to the other
                // three axes, which must come after it.
                chartArea.AxisX.LineColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, 64, 64, 64) : System.Drawing.Color.Black;
                chartArea.AxisY.LineColor = chartArea.AxisX.LineColor;
                chartArea.AxisX2.LineColor = chartArea.AxisX.LineColor;
                chartArea.AxisY2.LineColor = chartArea.AxisX.LineColor;

                // Dashed gray major grid on the X axis only.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.Gray;
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
            }

            // Set legends
            foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
            {
                // Silver legends with a gray border and two-pixel shadow.
                legend.BackColor = System.Drawing.Color.Silver;
                legend.BorderColor = System.Drawing.Color.Gray;
                legend.ShadowOffset = 2;
            }

            // Set series hatching and borders
            int hatchIndex = 1;
            // hatchIndex lives outside the loop and advances only for series with a named area, so
            // skipped series use up no pattern.
            for (int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex++)
            {
                Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Series without an area name are left untouched; the guard also keeps the area
                // lookups below from running with an empty name.
                if (series.ChartArea != "")
                {
                    // Two-pixel shadow, dark gray border at width 1 and a dim gray gradient end as
                    // the baseline for each styled series.
                    series.ShadowOffset = 2;
                    series.BorderColor = Color.FromArgb(64, 64, 64);
                    series.BorderWidth = 1;
                    series.BackGradientEndColor = Color.DimGray;

                    // Wraps before the cast so only 1 through 20 are ever cast: after the
                    // twentieth styled series the index returns to 1, so the 21st and 22nd styled
                    // series reuse the patterns of the 1st and 2nd.
                    if (hatchIndex > 20)
                        hatchIndex = 1;
                    // Post-increment uses the current value and then advances it: the first styled
                    // series gets 1, the next 2.
                    series.BackHatchStyle = (Dundas.Charting.WebControl.ChartHatchStyle)hatchIndex++;
                    // Hatching is removed for series in 3D areas, but the index has already
                    // advanced, so later series keep their places in the sequence.
                    if (chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D)
                    {
                        series.BackHatchStyle = Dundas.Charting.WebControl.ChartHatchStyle.None;
                    }

                    // The four-name group skips the type branches and keeps the baseline and
                    // hatch.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0)
                    {
                        // Three-name group: borders widen to 2, but only when the series's area is
                        // not 3D.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
                            {
                                // Width 2 replaces the baseline width 1 set above.
                                series.BorderWidth = 2;
                            }
                        }
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
                            // Six-name group: shadow removed.
                            series.ShadowOffset = 0;
                        }
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                        {
                            // Two-name group: hatch removed and only the series's own area made
                            // transparent and shadowless, unlike styles that clear every area.
                            series.BackHatchStyle = Dundas.Charting.WebControl.ChartHatchStyle.None;
                            chart.ChartAreas[series.ChartArea].BackColor = System.Drawing.Color.Transparent;
                            chart.ChartAreas[series.ChartArea].BorderColor = System.Drawing.Color.Transparent;
                            chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
                        }
                    }
                }
            }
        }
		#endregion

		#region "Chocolate"
		/// <summary>
		/// Chocolate style: burlywood chart with a shingle hatch and two-pixel sienna outline,
		/// translucent white areas, and dashed sienna lines and grids on all four axes. Series
		/// colors stay as reset; only series with a named area and a type outside the four-name
		/// group are adjusted: wider borders for the three-name group in 2D, no shadow for the
		/// six-name group, and a transparent own area for the two-name group.
		/// </summary>
		private static void ApplyChocolate(Dundas.Charting.WebControl.Chart chart)
		{
            // Chocolate
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Chocolate;
            // Burlywood background graded toward a light tan.
            chart.BackColor = System.Drawing.Color.BurlyWood;
            chart.BorderLineColor = System.Drawing.Color.Sienna;
            chart.BorderLineWidth = 2;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(230, 205, 180);
            // A shingle hatch is drawn over the chart background.
            chart.BackHatchStyle = Dundas.Charting.WebControl.ChartHatchStyle.Shingle;
            // Frame colors run from chocolate to sienna.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.Chocolate;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.Sienna;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White at alpha 120 softens the hatched background inside the areas.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, System.Drawing.Color.White) : System.Drawing.Color.FromArgb(120, System.Drawing.Color.White);
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.Sienna : System.Drawing.Color.Sienna;
                // 3D areas get a solid sienna border; 2D areas get style NotSet.
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;
                chartArea.ShadowOffset = 0;

                // Every axis, secondary ones included, gets a dashed sienna line and major grid
                // and a translucent dark red minor grid.
                chartArea.AxisX.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisX.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                // 50, 100, 0, 0 is dark red at alpha 50.
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 100, 0, 0);

                chartArea.AxisY.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisY.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 100, 0, 0);

                // The secondary X axis repeats the primary scheme.
                chartArea.AxisX2.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisX2.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX2.MajorGrid.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisX2.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisX2.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 100, 0, 0);

                // The secondary Y axis repeats it as well.
                chartArea.AxisY2.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisY2.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Sienna;
                chartArea.AxisY2.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;
                chartArea.AxisY2.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, 100, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Sienna-bordered legends in translucent white.
				legend.BorderColor = Color.Sienna;
				legend.BackColor = Color.FromArgb(120, 255, 255, 255);
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				// Series are visited by index.
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // The area-name test comes first and && short-circuits, so the type comparisons
                // run only for series with a named area, which the area lookups below use.
                if ((series.ChartArea != string.Empty) && (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0) )
                {
                    // Three-name group: width 2 borders in 2D areas only.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                    {
                        if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
						{
							series.BorderWidth = 2;
						}
					}
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
						// Six-name group: shadow removed.
						series.ShadowOffset = 0;
					}
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
						// Two-name group: the series's own area becomes transparent and
						// shadowless.
						chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
						chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
						chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
					}
				}
			}
		}
		#endregion

		#region "Fire"
		/// <summary>
		/// Fire style: sandy-brown-to-moccasin top-bottom chart gradient, translucent white areas
		/// graded to white with faint black borders and grids, and fully transparent legends.
		/// Series handling mirrors Chocolate: only named-area series outside the four-name group
		/// are adjusted.
		/// </summary>
		private static void ApplyFire(Dundas.Charting.WebControl.Chart chart)
		{
            // Fire
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Fire;
            // Sandy brown chart with a one-pixel black outline and a gradient toward moccasin.
            chart.BackColor = System.Drawing.Color.SandyBrown;
            chart.BorderLineColor = System.Drawing.Color.Black;
            chart.BorderLineWidth = 1;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BackGradientEndColor = System.Drawing.Color.Moccasin;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
            // Frame colors run from sandy brown to chocolate.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SandyBrown;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.Chocolate;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White at alpha 50 for every area.
                chartArea.BackColor = System.Drawing.Color.FromArgb(50, System.Drawing.Color.White);
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, 64, 64, 64) : System.Drawing.Color.Peru;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;

                chartArea.BackGradientEndColor = System.Drawing.Color.White;
                // These assignments follow the 3D-dependent border color and style above and
                // replace them, so every area ends with a solid black border at alpha 50.
                chartArea.BorderColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // Area shadows removed.
                chartArea.ShadowOffset = 0;

                // Grids are black at alpha 50 for major lines and 25 for minor lines.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(25, 0, 0, 0);

                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(25, 0, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends are fully transparent, border included.
				legend.BorderColor = Color.Transparent;
				legend.BackColor = Color.Transparent;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				// Series are visited by index.
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
                // Named-area guard first, then the four-name exclusion; the extra parentheses do
                // not change the logic.
                if ((series.ChartArea != string.Empty) && ((String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0) ))
                {
                    // Three-name group: width 2 borders in 2D areas only.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                    {
                        if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
						{
							series.BorderWidth = 2;
						}
					}
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
						// Six-name group: shadow removed.
						series.ShadowOffset = 0;
					}
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
						// Two-name group: own area made transparent and shadowless.
						chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
						chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
						chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
					}
				}
			}
		}
		#endregion

		#region "Kindergarten"
		/// <summary>
		/// Kindergarten style: diagonal chart gradient to lavender, raised border and toolbar
		/// skins, white areas with one-pixel slate borders. Every series gets a translucent black
		/// border, solid style and a diagonal gradient; under the four-name guard the six-name
		/// group switches to a top-bottom gradient without shadow and the two-name group drops its
		/// gradient and gets the second key.
		/// </summary>
		private static void ApplyKindergarten(Dundas.Charting.WebControl.Chart chart)
		{
            // Kindergarten
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Kindergarten;
            // Diagonal-left gradient toward lavender.
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            chart.BackGradientEndColor = System.Drawing.Color.Lavender;
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            // Transparent page color around a raised skin.
            chart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Raised;
            chart.UI.Toolbar.BorderColor = System.Drawing.Color.LightSlateGray;
            // White toolbar with a raised skin whose frame matches the chart frame colors.
            chart.UI.Toolbar.BackColor = System.Drawing.Color.White;
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Raised;
            chart.UI.Toolbar.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.UI.Toolbar.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White areas with one-pixel slate borders.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.White : System.Drawing.Color.White;
                chartArea.BackGradientEndColor = System.Drawing.Color.White;
                chartArea.BorderWidth = 1;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.LightSlateGray : System.Drawing.Color.LightSlateGray;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // Black grids at alpha 65 for major lines and 30 for minor lines.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);

                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends are white at alpha 150 with a slate border.
				legend.BackColor = Color.FromArgb(150, 255, 255, 255);
				legend.BorderColor = Color.LightSlateGray;
			}

			// Set series black border
			for ( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Translucent black border at alpha 100.
				series.BorderColor = Color.FromArgb(100, 0, 0, 0);

				// Diagonal-left gradient is the default; the four-name group keeps it since it
				// skips the branches below.
				series.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
				// Solid border style for every series.
				series.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // The four-name group skips the type branches; string and String name the same
                // type, so the mixed spelling does not matter.
                if ((string.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                        string.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                        string.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0))
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
                        series.ShadowOffset = 0;
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                    }
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
                        // Two-name group: gradient cleared and second key set.
                        series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                        series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓘᓗᓌᓊᓟᓎ");
                    }
                }
			}
		}
		#endregion

		#region "MilkShake"
		/// <summary>
		/// MilkShake style: pale pink diagonal chart gradient, embossed border skin with a raised
		/// toolbar skin, translucent white areas graded to pink, and zero-width 3D walls. Series
		/// get shadow 1, translucent borders and the same first-key value as ArtDeco; the chain
		/// sets gradients by type, and the two-name group gets a second-key value of its own that
		/// differs from the one other styles use.
		/// </summary>
		private static void ApplyMilkShake(Dundas.Charting.WebControl.Chart chart)
		{
            // MilkShake 
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.MilkShake;
            // The chart grades from pale pink to a lighter pink, which the toolbar background
            // reuses.
            chart.BackColor = System.Drawing.Color.FromArgb(250, 230, 230);
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(255, 240, 240);
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            chart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            // Embossed chart skin; the toolbar uses a raised skin instead.
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BackColor = System.Drawing.Color.FromArgb(255, 240, 240);
            // Toolbar border black at alpha 75.
            chart.UI.Toolbar.BorderColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Raised;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White at alpha 100 grading to opaque pink.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(100, 255, 255, 255) : System.Drawing.Color.FromArgb(100, 255, 255, 255);
                chartArea.BackGradientEndColor = System.Drawing.Color.FromArgb(245, 224, 224);
                // Area borders black at alpha 100.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(100, 0, 0, 0) : System.Drawing.Color.FromArgb(100, 0, 0, 0);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;
                // Wall width 0 removes the thickness of 3D walls.
                chartArea.Area3DStyle.WallWidth = 0;

                // Grids are black at alpha 50 and 20, major ticks alpha 150 at two pixels, minor
                // ticks 75, labels 180.
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(20, 0, 0, 0);

                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(150, 0, 0, 0);
                chartArea.AxisY.MajorTickMark.LineWidth = 2;

                chartArea.AxisY.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
                chartArea.AxisY.LabelStyle.FontColor = System.Drawing.Color.FromArgb(180, 0, 0, 0);

                // The X axis mirrors the Y axis values.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(20, 0, 0, 0);

                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(150, 0, 0, 0);
                chartArea.AxisX.MajorTickMark.LineWidth = 2;

                chartArea.AxisX.MinorTickMark.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
                chartArea.AxisX.LabelStyle.FontColor = System.Drawing.Color.FromArgb(180, 0, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends match the area color and gradient end.
				legend.BackColor = Color.FromArgb(100, 255, 255, 255);
				legend.BorderColor = Color.FromArgb(100, 0, 0, 0);
				legend.BackGradientEndColor = Color.FromArgb(245, 224, 224);
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// One-pixel shadow in black at alpha 64 for every series.
				series.ShadowOffset = 1;
				series.ShadowColor = Color.FromArgb(64, 0, 0, 0);
				// Translucent black border at alpha 100.
				series.BorderColor = Color.FromArgb(100, 0, 0, 0);
                // First key with the value ArtDeco also uses.
                series[StringDecoder.Decode("ᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒬᓢᓕᓒᓗᓍᓎᓛ");

                // Four-name group: horizontal-center gradient.
                if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) == 0 )
                {
                    // Horizontal-center gradient for the four-name group.
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.HorizontalCenter;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                        String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                {
                    // Six-name group: no shadow and a top-bottom gradient.
                    series.ShadowOffset = 0;
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
                }
                else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                {
                    // Two-name group: the second key takes a value not used by other styles, and
                    // the gradient is cleared.
                    series[StringDecoder.Decode("ᒹᓒᓎᒭᓛᓊᓠᓒᓗᓐᒼᓝᓢᓕᓎ")] = StringDecoder.Decode("ᒼᓘᓏᓝᒮᓍᓐᓎ");
                    series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;
                }
			}
		}
		#endregion

		#region "MidDay"
		/// <summary>
		/// MidDay style: white-smoke chart and toolbar, white areas and legends with solid slate
		/// borders, faint black grids. Series get only a translucent black border; under the
		/// four-name guard the six-name group loses its shadow and the two-name group drops its
		/// gradient and makes every area transparent.
		/// </summary>
		private static void ApplyMidDay(Dundas.Charting.WebControl.Chart chart)
		{
            // MidDay
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.MidDay;
            // White smoke chart, matched by the toolbar.
            chart.BackColor = System.Drawing.Color.WhiteSmoke;
            chart.BorderLineColor = System.Drawing.Color.LightSlateGray;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.SteelBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.LightBlue;
            // Transparent page color around an embossed skin.
            chart.BorderSkin.PageColor = System.Drawing.Color.Transparent;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BackColor = System.Drawing.Color.WhiteSmoke;
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;

			foreach ( Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas )
			{
                // White areas with solid slate borders in 2D and 3D alike.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.White : System.Drawing.Color.White;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.LightSlateGray : System.Drawing.Color.LightSlateGray;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.Solid;

                // Black grids at alpha 65 for major lines and 30 for minor lines.
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);

                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(65, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(30, 0, 0, 0);
            }

			// Set legends
			foreach ( Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// White legends with solid slate borders.
				legend.BackColor = System.Drawing.Color.White;
				legend.BorderColor = System.Drawing.Color.LightSlateGray;
                legend.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            }

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Translucent black border at alpha 100 for every series.
				series.BorderColor = Color.FromArgb(100, 0, 0, 0);

                // The four-name group skips the type branches.
                if ((0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                        0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) ))
                {
                    // Six-name group: shadow removed.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                    {
						// Shadow offset 0 for this group.
						series.ShadowOffset = 0;
					}
                    else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                    {
						// Two-name group: gradient cleared and every area made transparent.
						series.BackGradientType = Dundas.Charting.WebControl.GradientType.None;

						// All areas are cleared, not only the series's own.
						foreach ( Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas )
						{
							chartArea.BackColor = System.Drawing.Color.Transparent;
							chartArea.BorderColor = System.Drawing.Color.Transparent;
						}
					}
				}
			}
		}
		#endregion

		#region "SemiTransparent"
		/// <summary>
		/// SemiTransparent style: azure diagonal chart gradient and fully transparent legends; 2D
		/// areas are transparent with no border style, 3D areas translucent light blue with solid
		/// dim gray borders. Only named-area series are styled: translucent dark borders at width
		/// 1, raised to 2 for the three-name group in 2D, no shadow for the six-name group, own
		/// area cleared for the two-name group.
		/// </summary>
		private static void ApplySemiTransparent(Dundas.Charting.WebControl.Chart chart)
		{
            // SemiTransparent
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.SemiTransparent;
            // Azure chart grading diagonally toward a soft blue.
            chart.BackColor = System.Drawing.Color.Azure;
            chart.BackGradientEndColor = System.Drawing.Color.FromArgb(170, 200, 230);
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            chart.BorderLineColor = System.Drawing.Color.Black;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            // Frame colors run from light sky blue to dodger blue.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.LightSkyBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.DodgerBlue;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // 3D areas get light blue at alpha 120; 2D areas are fully transparent.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, System.Drawing.Color.LightBlue) : System.Drawing.Color.Transparent;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.DimGray : System.Drawing.Color.DimGray;
                // Solid borders in 3D, style NotSet in 2D.
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;
                chartArea.ShadowOffset = 0;

                // All four axis lines are dim gray.
                chartArea.AxisX.LineColor = System.Drawing.Color.DimGray;
                chartArea.AxisY.LineColor = System.Drawing.Color.DimGray;
                chartArea.AxisX2.LineColor = System.Drawing.Color.DimGray;
                chartArea.AxisY2.LineColor = System.Drawing.Color.DimGray;

                chartArea.AxisX.MajorTickMark.LineColor = System.Drawing.Color.DimGray;

                // Dotted X grids: black at alpha 160 for major lines, 80 for minor lines.
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(160, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dot;
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(80, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dot;

                chartArea.AxisY.MajorTickMark.LineColor = System.Drawing.Color.DimGray;

                // The Y major grid is dotted dim gray; the Y minor grid keeps its reset value.
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.DimGray;
                chartArea.AxisY.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dot;
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends fully transparent.
				legend.BackColor = Color.Transparent;
				legend.BorderColor = Color.Transparent;
			}

			// Set series
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
					// Dark gray border at alpha 120, width 1.
					series.BorderColor = Color.FromArgb(120, 50, 50, 50);
					series.BorderWidth = 1;
                    // The four-name group keeps only the border just set.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0)
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
							// Six-name group: shadow removed.
							series.ShadowOffset = 0;
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                        {
							// Two-name group: own area made transparent and shadowless.
							chart.ChartAreas[series.ChartArea].BackColor = System.Drawing.Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = System.Drawing.Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion

		#region "Excel"
		/// <summary>
		/// Excel-like style: white chart, silver areas with solid black borders and no shadow,
		/// white legends with black borders. Named-area series get one-pixel black borders; the
		/// three-name group widens to 2 in 2D areas, the six-name group loses its shadow, and the
		/// two-name group clears its own area's background, border and shadow.
		/// </summary>
		private static void ApplyExcelLike(Dundas.Charting.WebControl.Chart chart)
		{
            // Excel palette, the same one the swatch maps ExcelLike to.
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Excel;
            chart.BackColor = System.Drawing.Color.White;
            chart.BorderLineColor = System.Drawing.Color.Black;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.Gray;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.White;

			foreach ( Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas )
			{
                // Silver areas with solid black borders and no shadow.
                chartArea.BackColor = System.Drawing.Color.Silver;
                chartArea.BorderColor = System.Drawing.Color.Black;
                chartArea.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                chartArea.ShadowOffset = 0;
            }

			// Set legends
			foreach ( Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// White legends with black borders.
				legend.BackColor = System.Drawing.Color.White;
				legend.BorderColor = System.Drawing.Color.Black;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
					// Black one-pixel border as the baseline.
					series.BorderColor = System.Drawing.Color.Black;
					series.BorderWidth = 1;
                    // The four-name group keeps only the baseline border.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0)
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            // The series's own area decides whether to widen the border.
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0)
                        {
							// Six-name group: shadow removed.
							series.ShadowOffset = 0;
                        }
						else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                        String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0)
                        {
                            // Two-name group: own area made transparent and shadowless.
                            chart.ChartAreas[series.ChartArea].BackColor = System.Drawing.Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = System.Drawing.Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion

		#region "LightBeige"
		/// <summary>
		/// LightBeige style uses the Light palette with a beige-to-pale-goldenrod top-bottom chart
		/// gradient and transparent legends. 2D areas are transparent with no border style; 3D
		/// areas are translucent beige with solid dark khaki borders. Named-area series get dark
		/// gray borders and shadow 2, then the type groups adjust border width, shadow or the area
		/// as in the Excel-like style.
		/// </summary>
		private static void ApplyLightBeige(Dundas.Charting.WebControl.Chart chart)
		{
            // LightBeige 
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Light;
            // Beige chart with a dark khaki outline, graded toward pale goldenrod.
            chart.BackColor = System.Drawing.Color.Beige;
            chart.BorderLineColor = System.Drawing.Color.DarkKhaki;
            chart.BackGradientEndColor = System.Drawing.Color.PaleGoldenrod;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.TopBottom;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            // Frame colors run from khaki to dark goldenrod.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.Khaki;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.DarkGoldenrod;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // 3D areas get beige at alpha 120; 2D areas are transparent.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(120, System.Drawing.Color.Beige) : System.Drawing.Color.Transparent;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.DarkKhaki : System.Drawing.Color.DarkKhaki;
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;

                // Axis lines and major grids black at alpha 50, minor grids at alpha 25.
                chartArea.AxisY.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(25, 0, 0, 0);

                chartArea.AxisX.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(25, 0, 0, 0);
                // Area shadows removed.
                chartArea.ShadowOffset = 0;
            }

			// Set legends
			foreach ( Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends fully transparent.
				legend.BackColor = Color.Transparent;
				legend.BorderColor = Color.Transparent;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
					// Dark gray border, width 1, two-pixel shadow as the baseline.
					series.BorderColor = Color.FromArgb(64, 64, 64);
					series.BorderWidth = 1;
					series.ShadowOffset = 2;
                    // The four-name group keeps the baseline.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0)
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
							// Six-name group: the baseline shadow is removed.
							series.ShadowOffset = 0;
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                        {
							// Two-name group: own area made transparent and shadowless.
							chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion

		#region "Berry"
		/// <summary>
		/// Berry style: navy-to-cornflower diagonal chart gradient with graphics anti-aliasing,
		/// translucent purple-blue areas and legends, and white-based lines on every axis of every
		/// area. Anti-aliasing is raised to All when any area has 3D enabled. Named-area series get
		/// dark gray borders; the type groups then adjust width, shadow or the area as in the
		/// Excel-like style.
		/// </summary>
		private static void ApplyBerry(Dundas.Charting.WebControl.Chart chart)
		{
            // Berry
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Berry;
            // Navy chart grading diagonally toward cornflower blue.
            chart.BackColor = System.Drawing.Color.Navy;
            chart.BorderLineColor = System.Drawing.Color.RoyalBlue;
            chart.BorderLineWidth = 1;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BackGradientEndColor = System.Drawing.Color.CornflowerBlue;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalRight;
            // Graphics-only anti-aliasing as the starting point; the area loop may raise it.
            chart.AntiAliasing = Dundas.Charting.WebControl.AntiAliasing.Graphics;
            // Frame colors run from cornflower blue to dark blue.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.CornflowerBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.DarkBlue;

			foreach ( Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas )
			{
                // Checked per area and never lowered again, so a single 3D area anywhere in the
                // chart is enough to switch the whole chart to All.
                if (chartArea.Area3DStyle.Enable3D)
                {
                    chart.AntiAliasing = Dundas.Charting.WebControl.AntiAliasing.All;
                }

                // Purple-blue at alpha 160 for every area.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(160, 100, 100, 220) : System.Drawing.Color.FromArgb(160, 100, 100, 220);
                // Area borders white at alpha 100; solid in 3D, NotSet in 2D.
                chartArea.BorderColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
                chartArea.BorderStyle = chartArea.Area3DStyle.Enable3D ? Dundas.Charting.WebControl.ChartDashStyle.Solid : Dundas.Charting.WebControl.ChartDashStyle.NotSet;

                // Axes enumerates every axis of the area, so the white scheme reaches all of them
                // rather than only the primary axes other styles name.
                foreach (Dundas.Charting.WebControl.Axis axis in chartArea.Axes)
				{
					// White major ticks and labels; grids white at alpha 100 dashed and alpha 50;
					// axis line alpha 100.
					axis.MajorTickMark.LineColor = System.Drawing.Color.White;

					axis.MajorGrid.LineColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White );
					axis.MajorGrid.LineStyle = Dundas.Charting.WebControl.ChartDashStyle.Dash;

					axis.MinorGrid.LineColor = System.Drawing.Color.FromArgb(50, System.Drawing.Color.White);

					axis.LabelStyle.FontColor = System.Drawing.Color.White;
					axis.LineColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
				}
			}

			// Set legends
			foreach ( Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Legends match the area color, with a gray shadow at alpha 128, a translucent
				// white border and white text.
				legend.BackColor = System.Drawing.Color.FromArgb(160, 100, 100, 220);
				legend.ShadowColor = System.Drawing.Color.FromArgb(128, 50, 50, 50);
				legend.BorderColor = System.Drawing.Color.FromArgb(100, System.Drawing.Color.White);
				legend.FontColor = System.Drawing.Color.White;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
					// Dark gray border, width 1, as the baseline.
					series.BorderColor = Color.FromArgb(64, 64, 64);
					series.BorderWidth = 1;
                    // The four-name group keeps only the baseline border.
                    if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                             0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                             0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                             0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
							// Six-name group: shadow removed.
							series.ShadowOffset = 0;
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                        {
							// Two-name group: own area made transparent and shadowless.
							chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion

		#region "Brand"
		/// <summary>
		/// Light style built on ChartColorPalette.Dundas: white-smoke diagonal chart gradient,
		/// embossed skin, white areas and legends with dark blue borders and two-pixel shadows,
		/// silver grids on every axis. Named-area series get a solid dark blue border and shadow 2;
		/// the last branch here tests six type names instead of two, so more series types clear
		/// their own area.
		/// </summary>
		private static void ApplyBrandStyle(Dundas.Charting.WebControl.Chart chart)
		{
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.Dundas;
            // White smoke grading diagonally to white.
            chart.BackColor = System.Drawing.Color.WhiteSmoke;
            chart.BackGradientEndColor = System.Drawing.Color.White;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalLeft;
            // Dark blue 26, 59, 105 is reused for toolbar, area, legend and series borders.
            chart.BorderLineColor = System.Drawing.Color.FromArgb(26, 59, 105);
            chart.BorderLineWidth = 1;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.CornflowerBlue;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.CornflowerBlue;
            // The toolbar repeats the embossed skin with a transparent page color.
            chart.UI.Toolbar.BorderSkin.SkinStyle = Dundas.Charting.WebControl.BorderSkinStyle.Emboss;
            chart.UI.Toolbar.BorderColor = System.Drawing.Color.FromArgb(26, 59, 105);
            chart.UI.Toolbar.BorderSkin.PageColor = System.Drawing.Color.Transparent;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // White areas with solid dark blue borders and a two-pixel shadow.
                chartArea.BackColor = System.Drawing.Color.White;
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(26, 59, 105) : System.Drawing.Color.FromArgb(26, 59, 105);
                chartArea.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                chartArea.ShadowOffset = 2;

				// Every axis of the area gets silver major and minor grids.
				foreach (Dundas.Charting.WebControl.Axis axis in chartArea.Axes)
				{
					axis.MajorGrid.LineColor = Color.Silver;
					axis.MinorGrid.LineColor = Color.Silver;
				}
			}

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Dark blue bordered white legends with a two-pixel shadow.
				legend.BorderColor = Color.FromArgb(26, 59, 105);
				legend.BackColor = Color.White;
				legend.ShadowOffset = 2;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
					// Two-pixel shadow and a solid dark blue border at width 1 as the baseline.
					series.ShadowOffset = 2;
					series.BorderColor = Color.FromArgb(26, 59, 105);
					series.BorderWidth = 1;
					series.BorderStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
                    // The four-name group keeps the baseline.
                    if (String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) != 0 &&
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) != 0)
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                            String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
							// Six-name group: shadow removed.
							series.ShadowOffset = 0;
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓘᓕᓊᓛ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓍᓊᓛ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒯᓞᓗᓗᓎᓕ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓢᓛᓊᓖᓒᓍ")) == 0 )
                        {
							// The list tested just above has six names, the usual two plus four
							// more; a series of any of them makes its own area transparent and
							// shadowless.
							chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion

		#region "GreenBlue"
		/// <summary>
		/// GreenBlue style uses the SeaGreen palette, matching the swatch. Chart: pale turquoise
		/// diagonal gradient toward light cyan; areas translucent blue with a diagonal gradient and
		/// peru borders; legends translucent blue graded toward translucent white. Series colors
		/// stay as reset; named-area series outside the four-name group get the usual width, shadow
		/// or area adjustments.
		/// </summary>
		private static void ApplyGreenBlue(Dundas.Charting.WebControl.Chart chart)
		{
            // GreenBlue
            chart.Palette = Dundas.Charting.WebControl.ChartColorPalette.SeaGreen;
            // Pale turquoise chart with a black outline at alpha 150.
            chart.BackColor = System.Drawing.Color.PaleTurquoise;
            chart.BorderLineColor = System.Drawing.Color.FromArgb(150, 0, 0, 0);
            chart.BorderLineWidth = 1;
            chart.BorderLineStyle = Dundas.Charting.WebControl.ChartDashStyle.Solid;
            chart.BackGradientEndColor = System.Drawing.Color.LightCyan;
            chart.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalRight;
            // Frame colors run from medium turquoise to teal.
            chart.BorderSkin.FrameBackColor = System.Drawing.Color.MediumTurquoise;
            chart.BorderSkin.FrameBackGradientEndColor = System.Drawing.Color.Teal;

            foreach (Dundas.Charting.WebControl.ChartArea chartArea in chart.ChartAreas)
            {
                // Blue at alpha 150 with a diagonal-right gradient.
                chartArea.BackColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.FromArgb(150, 210, 230, 255) : System.Drawing.Color.FromArgb(150, 210, 230, 255);
                chartArea.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalRight;
                chartArea.BackGradientEndColor = System.Drawing.Color.FromArgb(150, 210, 230, 255);
                // Peru area borders in 2D and 3D alike.
                chartArea.BorderColor = chartArea.Area3DStyle.Enable3D ? System.Drawing.Color.Peru : System.Drawing.Color.Peru;

                // Minor grids black at alpha 75 on both primary axes.
                chartArea.AxisY.MinorGrid.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);

                chartArea.AxisX.MinorGrid.LineColor = System.Drawing.Color.FromArgb(75, 0, 0, 0);
            }

			// Set legends
			foreach (Dundas.Charting.WebControl.Legend legend in chart.Legends)
			{
				// Black-bordered legends graded diagonally from translucent blue to translucent
				// white.
				legend.BorderColor = System.Drawing.Color.Black;
				legend.BackColor = System.Drawing.Color.FromArgb(150, 210, 230, 255);
				legend.BackGradientEndColor = System.Drawing.Color.FromArgb(150, 255, 255, 255);
				legend.BackGradientType = Dundas.Charting.WebControl.GradientType.DiagonalRight;
			}

			// Set series black border
			for( int seriesIndex = 0; seriesIndex < chart.Series.Count; seriesIndex ++ )
			{
				Dundas.Charting.WebControl.Series series = chart.Series[seriesIndex];
				// Unnamed-area series are not styled.
				if(series.ChartArea != "")
				{
                    // The four-name group is left unchanged.
                    if (0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒫᓊᓛ")) &&
                            0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                            0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒫᓊᓛ")) &&
                            0 != String.Compare(series.ChartType, StringDecoder.Decode("ᒰᓊᓗᓝᓝ")) )
                    {
                        // Three-name group: width 2 in 2D areas only.
                        if (String.Compare(series.ChartType, StringDecoder.Decode("ᒵᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓎᓙᒵᓒᓗᓎ")) == 0)
                        {
                            if( chart.ChartAreas[series.ChartArea].Area3DStyle.Enable3D == false )
							{
								series.BorderWidth = 2;
							}
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒚᒙᒙᒎᒼᓝᓊᓌᓔᓎᓍᒪᓛᓎᓊ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒻᓊᓗᓐᓎ")) == 0 ||
                                String.Compare(series.ChartType, StringDecoder.Decode("ᒼᓙᓕᓒᓗᓎᒻᓊᓗᓐᓎ")) == 0 )
                        {
							// Six-name group: shadow removed.
							series.ShadowOffset = 0;
						}
                        else if (String.Compare(series.ChartType, StringDecoder.Decode("ᒹᓒᓎ")) == 0 ||
                                 String.Compare(series.ChartType, StringDecoder.Decode("ᒭᓘᓞᓐᓑᓗᓞᓝ")) == 0 )
                        {
							// Two-name group: own area made transparent and shadowless.
							chart.ChartAreas[series.ChartArea].BackColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].BorderColor = Color.Transparent;
							chart.ChartAreas[series.ChartArea].ShadowOffset = 0;
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#endregion
	}
}
