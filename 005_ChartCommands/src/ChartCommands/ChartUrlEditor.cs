using System;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// This class uses URL Editor to edit URLs, 
	/// using the chart's design-time context when
	/// one is available.
	/// </summary>
	internal class ChartUrlEditor : System.Web.UI.Design.UrlEditor
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ChartUrlEditor()
		{
		}

		/// <summary>
		/// Edit property value in design-time
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that can be used to gain additional context information
		/// </param>
		/// <param name="provider">
		/// The IServiceProvider class that will allow the procedure to gain access to an instance of the manager interface service.
		/// </param>
		/// <param name="value">
		/// The IValue that inidcates the value to edit.
		/// </param>
		/// <returns></returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// A chart-wide design-time context, when set, replaces the one passed in; otherwise
			// the grid's own context is used.
			if( Chart.DesignTimeContext != null )
				return base.EditValue(Chart.DesignTimeContext, provider, value);

			// Call base class EditValue method.
			return base.EditValue(context, provider, value);
		}
	}
}
