using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Diagnostics.CodeAnalysis;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Animation collection editor dialog.
	/// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001", Justification = "Reviewed. No Need to override and call Dispose on base classes.")]
	internal class AnimationCollectionEditor : Design.ChartCollectionEditor
	{
		#region Constructors

		/// <summary>
		/// Creates an editor for the animation collection.
		/// </summary>
		public AnimationCollectionEditor()
			: base(typeof(AnimationCollection))
		{
		}

		#endregion

		#region Collection Editor Methods

		/// <summary>
		/// Collection item types creation method.
		/// </summary>
		/// <returns>Array of collection item types.</returns>
		protected override Type[] CreateNewItemTypes()
		{
			// These three kinds are the only items the editor can add, offered in this order. A
			// kind left out of this array cannot be created from the dialog.
			return new Type[]{	
								 typeof(GrowingAnimation),
								 typeof(MovingAnimation),
								 typeof(FadingAnimation)
							 };
		}
		#endregion
	}
}
