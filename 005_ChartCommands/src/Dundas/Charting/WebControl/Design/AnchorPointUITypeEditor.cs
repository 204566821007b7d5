using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// UITypeEditor class, that allows user to select Annotation anchor point in design time
	/// </summary>
	internal class AnchorPointUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// EditValue method.
		/// </summary>
		/// <param name="context">Windows forms ITypeDescriptorContext object</param>
		/// <param name="provider">IServiceProvider object</param>
		/// <param name="value">Selected annotation object</param>
		/// <returns>Anchor point of currently selected annotation object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, an instance or a service provider the value is returned
			// unchanged. The drop-down opens only when the instance is an Annotation.
			if ( context != null && context.Instance != null && provider != null )
			{
				// Access to the edit service
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if ( edSvc != null )
				{
					//Check that instance is annotation object
					if ( context.Instance is Annotation )
					{
						// Create tree view UI control
						AnchorPointNameTreeView anchorPointTree = new AnchorPointNameTreeView(edSvc, (Annotation)context.Instance, value as DataPoint);
						// DropDownControl returns only once the drop-down closes, so GetNewValue
						// reads the final choice.
						edSvc.DropDownControl(anchorPointTree);

						// Restore old value if operation was cancelled
						value = anchorPointTree.GetNewValue();

						// Dispose UI control
						anchorPointTree.Dispose();
					}
				}
			}

			// Return edited object's new value.
			return value;
		}

		/// <summary>
		/// GetEditStyle method.
		/// </summary>
		/// <param name="context">Windows forms ITypeDescriptorContext object</param>
		/// <returns>Current edit style</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down arrow appears only when an instance is present; otherwise the base
			// style applies.
			return (context != null && context.Instance != null) ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
		}

	}
}
