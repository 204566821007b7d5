/*
 * Provides a separator command whose icon is drawn rather than loaded. GetImage calls the
 * overridable GenerateImage once, producing a 2×16 bitmap filled light gray, and caches it in a
 * private field for later calls.
 */
using System.Drawing;
using Dundas.Charting.WebControl;
namespace ChartCommands
{
    internal class SeparatorCommand : ChartCommand, IImageProvider
    {
        internal SeparatorCommand(ChartCommandType type) : base(type)
        {
        }
        internal SeparatorCommand() : base(ChartCommandType.Separator)
        {
        }
        protected internal virtual Bitmap GenerateImage()
        {
            Bitmap bitmap = new Bitmap(2, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.LightGray);
            }
            return bitmap;
        }
        protected override string GetImageName()
        {
            string imageName = base.GetImageName();
            if (imageName == string.Empty)
            {
                // When the base class returns an empty name, a name is built from a decoded prefix
                // followed by the command type's name.
                return StringDecoder.Decode("ᒍᒍᒍ") + CommandType.ToString();
            }
            return imageName;
        }

        Image IImageProvider.GetImage()
        {
            if (image == null)
            {
                image = GenerateImage();
            }
            return image;
        }
        private Image image;
    }
}
