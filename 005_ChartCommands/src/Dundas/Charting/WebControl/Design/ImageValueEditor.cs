namespace Dundas.Charting.WebControl.Design
{
	#region Used namespaces

	using System;
	using System.ComponentModel; 
	using System.Windows.Forms; 

	using System.Drawing.Imaging;

	#endregion

	/// <summary>
	/// Image URL editor that can swap in a context held on Chart for the one the designer supplies.
	/// </summary>
	internal class ImageValueEditor : System.Web.UI.Design.ImageUrlEditor
	{
		/// <summary>
		/// Edits the specified value using the specified context and service. 
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>
		/// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
		/// </returns>
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, Object value )
		{
			// When Chart.controlCurrentContext is set, it takes the place of the passed-in
			// context. Otherwise the base editor gets the designer's own context.
			if( Chart.controlCurrentContext != null )
			{
				return base.EditValue( Chart.controlCurrentContext, provider, value );
			}
			return base.EditValue( context, provider, value );
		}
	}
}
