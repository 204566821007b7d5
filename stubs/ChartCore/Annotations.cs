// Stand-in for the chart engine's annotation drawing and its rectangle annotation, the base of the
// library's ellipse annotation: an annotation draws its box and text; a rectangle annotation whose shape
// flag is set draws an ellipse in its box.
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	public partial class Annotation
	{
		/// <summary>Draws the annotation in its pixel rectangle.</summary>
		internal virtual void Paint(Graphics g, Rectangle r, Font font)
		{
			g.FillRectangle(Brushes.LightYellow, r);
			g.DrawRectangle(Pens.DarkGray, r);
			g.DrawString(Text, font, Brushes.Black, r);
		}
	}

	public class RectangleAnnotation : Annotation
	{
		/// <summary>Set when the annotation is drawn as an ellipse.</summary>
		internal bool isEllipse;

		internal override void Paint(Graphics g, Rectangle r, Font font)
		{
			if (!isEllipse)
			{
				base.Paint(g, r, font);
				return;
			}
			g.FillEllipse(Brushes.LightYellow, r);
			g.DrawEllipse(Pens.DarkGray, r);
			g.DrawString(Text, font, Brushes.Black, r, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
		}
	}
}
