// Stand-in for the chart engine's ChartGraphics: what FlashGraphics calls on it.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl
{
	internal partial class ChartGraphics
	{
		/// <summary>Whether GraphicsPath.Widen can run on the path: it fails on a path without extent.</summary>
		internal static bool CanUseWiden(GraphicsPath path)
		{
			if (path.PointCount < 2)
				return false;
			RectangleF bounds = path.GetBounds();
			return bounds.Width > 0 || bounds.Height > 0;
		}
	}
}
