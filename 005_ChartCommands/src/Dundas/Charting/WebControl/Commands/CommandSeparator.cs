/*
 * Supplies toolbar separator and spacer items that draw their own images: a separator is a 2 by 16
 * light gray bitmap, and a spacer, which subclasses it, is a 4 by 16 magenta one. GetImage builds
 * the bitmap on first use and returns the cached bitmap afterwards.
 */
using System;
using System.Drawing;

namespace Dundas.Charting.WebControl.Commands
{
	#region Separator command
	// separator command
	internal class CommandSeparator : CommandExecutor, ICommandSupplyImage
	{
		private Image cacheImage;

		internal CommandSeparator() : base(ChartCommandType.Separator) 
        { }
		internal CommandSeparator(ChartCommandType type) : base(type) 
        { }
		
		protected internal virtual Bitmap GenerateImage()
		{
			Bitmap bmp = new Bitmap(2,16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.LightGray);
			}
			return bmp;
		}

		protected override string GetImageName()
		{
			string ret = base.GetImageName();
			// When the base gives no image name, one is built from "$$$" and the command type, for
			// example "$$$Separator".
			if(ret == String.Empty)
				return "$$$" + base.Type.ToString();
			return ret;
		}
		Image ICommandSupplyImage.GetImage()
		{
			if(cacheImage == null)
				cacheImage = GenerateImage();

			return cacheImage;
		}
	}
	#endregion
	
	#region Spacer command (use externally)
	// spacer command (use externally)
	internal class CommandSpacer : CommandSeparator
	{
		internal CommandSpacer() : base(ChartCommandType.Spacer) 
        { }

		protected internal override Bitmap GenerateImage()
		{
			Bitmap bmp = new Bitmap(4,16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Magenta);
			}
			return bmp;
		}

	}
	#endregion

}
