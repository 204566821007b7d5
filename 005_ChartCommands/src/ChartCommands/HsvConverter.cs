using System;
using System.Drawing;
namespace ChartCommands
{
    /// <summary>
    /// Every component, hue included, uses a 0..255 scale; a hue of 255 stands for a full turn.
    /// </summary>
    internal class HsvConverter
    {
        /// <summary>
        /// Adjust the brightness (value) of a given color.
        /// A factor of 0 will cause the returned color to be black.
        /// A factor of 1 will cause no change.
        /// </summary>
        /// <param name="color">Color to adjust.</param>
        /// <param name="factor">Factor applied to the value component.</param>
        /// <returns>Adjusted color.</returns>
        internal static System.Drawing.Color ScaleBrightness(System.Drawing.Color color, float factor)
        {
            HsvConverter.HsvColor hsv = HsvConverter.ColorToHsv(color);
            // Truncates toward zero, e.g. value 200 with factor 0.5 gives 100. Results above 255
            // or below 0 are clamped by RgbColor.
            hsv.Value = (int) ((float) hsv.Value * factor);
            return HsvConverter.HsvToColor(hsv);
        }
        /// <summary>
        /// Produce RGB color from HSV color
        /// </summary>
        /// <param name="hue">Hue value (0..255)</param>
        /// <param name="saturation">Saturation value (0..255)</param>
        /// <param name="value">Value (0..255)</param>
        /// <returns>RGB color.</returns>
        internal static HsvConverter.RgbColor HsvComponentsToRgb(int hue, int saturation, int value)
        {
            HsvConverter.RgbColor result = HsvConverter.ConvertHsvToRgb(new HsvConverter.HsvColor(hue, saturation, value));
            return result;
        }
        /// <summary>
        /// Produce RGB color from HSV color
        /// </summary>
        /// <param name="hsv">HSV color.</param>
        /// <returns>RGB color.</returns>
        internal static System.Drawing.Color HsvToColor(HsvConverter.HsvColor hsv)
        {
            HsvConverter.RgbColor rgb = HsvConverter.ConvertHsvToRgb(hsv);
            // The three-argument FromArgb always sets alpha to 255, so alpha never survives a
            // round trip through HSV.
            System.Drawing.Color result = System.Drawing.Color.FromArgb(rgb.Red, rgb.Green, rgb.Blue);
            return result;
        }
        /// <summary>
        /// Produce RGB color from HSV color
        /// </summary>
        /// <param name="hue">Hue value (0..255)</param>
        /// <param name="saturation">Saturation value (0..255)</param>
        /// <param name="value">Value (0..255)</param>
        /// <returns>RGB color.</returns>
        internal static System.Drawing.Color HsvComponentsToColor(int hue, int saturation, int value)
        {
            return HsvConverter.HsvToColor(new HsvConverter.HsvColor(hue, saturation, value));
        }
        /// <summary>
        /// Produce HSV color from RGB
        /// </summary>
        /// <param name="color">RGB color.</param>
        /// <returns>HSV color.</returns>
        internal static HsvConverter.HsvColor ColorToHsv(System.Drawing.Color color)
        {
            // Only R, G and B are read; the alpha channel is dropped here.
            return HsvConverter.RgbToHsv(new HsvConverter.RgbColor((int) color.R, (int) color.G, (int) color.B));
        }
        /// <summary>
        /// Produce RGB color from HSV color
        /// </summary>
        /// <param name="hsv">HSV color.</param>
        /// <returns>RGB color.</returns>
        internal static HsvConverter.RgbColor ConvertHsvToRgb(HsvConverter.HsvColor hsv)
        {
            // The color we will be returning
            double hue;
            double saturation;
            double value;
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            // The modulo maps 255 back to 0 degrees, so hues 0 and 255 both give red. For example,
            // hue 128 becomes about 180.7 degrees.
            hue = (double) hsv.Hue / 255.0 * 360.0 % 360.0; //H
            saturation = (double) hsv.Saturation / 255.0; //S
            value = (double) hsv.Value / 255.0; //V
            // With no saturation the colour is a grey whose level is the value, and hue has no
            // effect.
            if (saturation == 0.0)
            {
                // HSV values = 0 – 1
                red = value;
                green = value;
                blue = value;
            }
            else
            {
                double p;
                double q;
                double t;
                double fraction;
                int sector;
                // Hue sector
                double sectorPosition = hue / 60.0;
                // floor
                sector = (int) System.Math.Floor(sectorPosition);
                // fraction
                fraction = sectorPosition - (double) sector;
                // Compute factors
                p = value * (1.0 - saturation);
                q = value * (1.0 - saturation * fraction);
                t = value * (1.0 - saturation * (1.0 - fraction));
                int sectorIndex = sector;
                switch (sectorIndex)
                {
                case 0:
                    red = value;
                    green = t;
                    blue = p;
                    break;
                case 1:
                    red = q;
                    green = value;
                    blue = p;
                    break;
                case 2:
                    red = p;
                    green = value;
                    blue = t;
                    break;
                case 3:
                    red = p;
                    green = q;
                    blue = value;
                    break;
                case 4:
                    red = t;
                    green = p;
                    blue = value;
                    break;
                case 5:
                    red = value;
                    green = p;
                    blue = q;
                    break;
                default:
                    break;
                }
            }
            // Truncation rather than rounding, so a round trip can lose a step. Saturation or
            // value inputs above 255 push results out of range, and RgbColor clamps them.
            return new HsvConverter.RgbColor((int) (red * 255.0), (int) (green * 255.0), (int) (blue * 255.0));
        }
        /// <summary>
        /// Produce HSV color from RGB
        /// </summary>
        /// <param name="rgb">RGB color.</param>
        /// <returns>HSV color.</returns>
        internal static HsvConverter.HsvColor RgbToHsv(HsvConverter.RgbColor rgb)
        {
            // R, G, B values are divided by 255
            // to change the range from 0..255 to 0..1:
            double min, max, delta;
            double red = (double) rgb.Red / 255.0;
            double green = (double) rgb.Green / 255.0;
            double blue = (double) rgb.Blue / 255.0;
            // Min. value of RGB
            min = System.Math.Min(System.Math.Min(red, green), blue);
            // Max. value of RGB
            max = System.Math.Max(System.Math.Max(red, green), blue);
            double hue;
            double saturation;
            // Value
            double value = max;
            delta = max - min;
            // A zero max is black and a zero delta is grey; hue is undefined for both and set to
            // 0.
            if (max == 0.0 || delta == 0.0)
            {
                saturation = 0.0;
                hue = 0;
            }
            else
            {
                saturation = delta / max;
                // Chromaticity for Hue
                if (red == max)
                {
                    // Resulting color is between yellow and magenta
                    hue = (green - blue) / delta;
                }
                else if (green == max)
                {
                    // Resulting color is between cyan and yellow
                    hue = 2.0 + (blue - red) / delta;
                }
                else
                {
                    // Resulting color is between magenta and cyan
                    hue = 4.0 + (red - green) / delta;
                }
            }
            // Hue runs from -1 to 5 sectors here; only the red branch can go negative, between
            // magenta and red.
            hue *= 60.0;
            // Make sure Hue is not negative
            if (hue < 0.0)
            {
                hue += 360.0;
            }
            // Pure blue (0,0,255) gives 240 degrees, then 240/360*255 = 170, with saturation and
            // value both 255.
            return new HsvConverter.HsvColor((int) (hue / 360.0 * 255.0), (int) (saturation * 255.0), (int) (value * 255.0));
        }
        internal struct RgbColor
        {
            /// <summary>
            /// Red
            /// </summary>
            internal int Red;
            /// <summary>
            /// Green
            /// </summary>
            internal int Green;
            /// <summary>
            /// Blue
            /// </summary>
            internal int Blue;
            /// <summary>
            /// RGB color, each component clamped to 0..255
            /// </summary>
            /// <param name="R">Red value.</param>
            /// <param name="G">Green value.</param>
            /// <param name="B">Blue value.</param>
            internal RgbColor(int R, int G, int B)
            {
                // Clamping to 0..255 here keeps every RgbColor valid for Color.FromArgb.
                this.Red = System.Math.Max(System.Math.Min(R, (int) 255), (int) 0);
                this.Green = System.Math.Max(System.Math.Min(G, (int) 255), (int) 0);
                this.Blue = System.Math.Max(System.Math.Min(B, (int) 255), (int) 0);
            }
        }
        internal struct HsvColor
        {
            /// <summary>
            /// Hue
            /// </summary>
            internal int Hue;
            /// <summary>
            /// Saturation
            /// </summary>
            internal int Saturation;
            /// <summary>
            /// Value
            /// </summary>
            internal int Value;
            /// <summary>
            /// Hue, Saturation, Value Based Color representation class
            /// </summary>
            /// <param name="H">Hue value (0..255)</param>
            /// <param name="S">Saturation value (0..255)</param>
            /// <param name="V">Value (luminance) value (0..255)</param>
            internal HsvColor(int H, int S, int V)
            {
                // Unlike RgbColor, no clamping is done, so out-of-range components reach
                // ConvertHsvToRgb unchanged.
                this.Hue = H;
                this.Saturation = S;
                this.Value = V;
            }
        }
    }
}
