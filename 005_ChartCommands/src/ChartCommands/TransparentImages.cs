/*
 * Makes one color of an image transparent by going through GIF's indexed palette. Each entry point
 * first encodes the image as GIF, then decodes it so the pixels become palette indices.
 * ReplacePaletteColorTransparent then gives the matching palette entry zero alpha and copies the
 * index bytes into a new bitmap. The two stream methods encode that result back to GIF.
 */
namespace ChartCommands
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;

    internal static class TransparentImages
    {
        internal static Bitmap MakeTransparentCopy(Bitmap source, Color transparentColor)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.Save(stream, ImageFormat.Gif);
                // Rewind so the decoder reads the GIF from its first byte.
                stream.Position = 0;
                using (Bitmap gifBitmap = new Bitmap(stream))
                {
                    Bitmap result = ReplacePaletteColorTransparent(gifBitmap, transparentColor);
                    // When no entry matched, the result is gifBitmap itself, which the using block
                    // disposes, so an independent copy is returned instead.
                    return result == gifBitmap ? new Bitmap(gifBitmap) : result;
                }
            }
        }

        internal static Bitmap ReplacePaletteColorTransparent(Bitmap source, Color transparentColor)
        {
            int transparentArgb = transparentColor.ToArgb();
            Bitmap result = new Bitmap(source.Width, source.Height, source.PixelFormat);
            ColorPalette sourcePalette = source.Palette;
            ColorPalette resultPalette = result.Palette;
            int entryIndex = 0;
            int transparentIndex = -1;
            foreach (Color color in sourcePalette.Entries)
            {
                // Entries are copied fully opaque, so only the chosen entry ends up transparent.
                resultPalette.Entries[entryIndex] = Color.FromArgb(0xff, color);
                // Matching compares full ARGB values; for example, White (FFFFFFFF) matches only
                // an entry that is exactly FFFFFFFF.
                if (color.ToArgb() == transparentArgb)
                {
                    transparentIndex = entryIndex;
                }
                entryIndex++;
            }
            if (-1 == transparentIndex)
            {
                // Without a matching entry the pixels are not copied.
                return source;
            }
            // The palette is assigned back because Palette yields a copy, so editing its entries
            // alone changes nothing.
            resultPalette.Entries[transparentIndex] = Color.FromArgb(0, transparentColor);
            result.Palette = resultPalette;
            Rectangle rect = new Rectangle(0, 0, source.Width, source.Height);
            BitmapData sourceData = source.LockBits(rect, ImageLockMode.ReadOnly, source.PixelFormat);
            BitmapData resultData = result.LockBits(rect, ImageLockMode.WriteOnly, result.PixelFormat);
            for (int i = 0; i < source.Height; i++)
            {
                for (int j = 0; j < source.Width; j++)
                {
                    // The offset j treats each pixel as one index byte. Stride accounts for row
                    // padding.
                    byte value = Marshal.ReadByte(sourceData.Scan0, (sourceData.Stride * i) + j);
                    Marshal.WriteByte(resultData.Scan0, (resultData.Stride * i) + j, value);
                }
            }
            result.UnlockBits(resultData);
            source.UnlockBits(sourceData);
            return result;
        }

        internal static MemoryStream ToTransparentGifStream(Bitmap source, Color transparentColor)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                source.Save(stream, ImageFormat.Gif);
                stream.Position = 0;
                // Rewound so MakeTransparentGifStream decodes the GIF from its start.
                return MakeTransparentGifStream(stream, transparentColor);
            }
        }

        internal static MemoryStream MakeTransparentGifStream(MemoryStream gifStream, Color transparentColor)
        {
            using (Bitmap bitmap = new Bitmap(gifStream))
            {
                using (Bitmap transparentBitmap = ReplacePaletteColorTransparent(bitmap, transparentColor))
                {
                    MemoryStream stream = new MemoryStream();
                    transparentBitmap.Save(stream, ImageFormat.Gif);
                    // Save leaves the position at the end, so readers must seek to zero first.
                    return stream;
                }
            }
        }
    }
}
