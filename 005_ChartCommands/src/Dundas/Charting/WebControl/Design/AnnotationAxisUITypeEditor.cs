using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// UITypeEditor class, that allows user to select Annotation axis in design time
	/// </summary>
	internal class AnnotationAxisUITypeEditor : UITypeEditor
	{
		/// <summary>
		/// EditValue method.
		/// </summary>
		/// <param name="context">Windows forms ITypeDescriptorContext object</param>
		/// <param name="provider">IServiceProvider object</param>
		/// <param name="value">Selected annotation object</param>
		/// <returns>Annotation axis of currently selected annotation object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context, an instance or a service provider, or when the instance is not an
			// Annotation, the value is returned unchanged.
			if ( context != null && context.Instance != null && provider != null )
			{
				// Access to the edit service
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if ( edSvc != null )
				{
					//Check that instance is annotation object
					if ( context.Instance is Annotation )
					{
						bool isXAxis = true;
						// Only a property named exactly "AxisY" lists Y axes. Any other name, or
						// no property descriptor, lists X axes.
						if ( context.PropertyDescriptor != null && context.PropertyDescriptor.Name == "AxisY" )
						{
							isXAxis = false;
						}

						// Create tree view UI control
						ChartCommands.AxisTreeView axisTree = new ChartCommands.AxisTreeView(edSvc, (Annotation)context.Instance, value as Axis, isXAxis);
						// Blocks until the drop-down closes, so GetNewValue reads the final
						// choice.
						edSvc.DropDownControl(axisTree);

						// Restore old value if operation was cancelled
						value = axisTree.GetSelectedAxis();

						// Dispose UI control
						axisTree.Dispose();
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
			// Drop-down style is used only when an instance is present.
			return (context != null && context.Instance != null) ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
		}
	}
}
