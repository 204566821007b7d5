/*
 * Ellipse variant of the rectangle annotation: it sets the inherited isEllipse flag and reports
 * its own encoded type name, leaving drawing and layout to RectangleAnnotation.
 */
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using Dundas.Charting.WebControl.Utilities;

namespace Dundas.Charting.WebControl
{
	[Description("Ellipse annotation class.")]
	public class EllipseAnnotation : RectangleAnnotation
	{
		public EllipseAnnotation() : base()
		{
			base.isEllipse = true;
		}

		/// <summary>
		/// Hidden from the designer, property browser and serialization, since the type name is
		/// fixed by the class.
		/// </summary>
		[Category("Misc")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[SerializationVisibility(SerializationVisibility.Hidden)]
		[Description("Annotation type name.")]
		[Bindable(true)]
		public override string AnnotationType
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒮᓕᓕᓒᓙᓜᓎ");
			}
		}
	}
}
