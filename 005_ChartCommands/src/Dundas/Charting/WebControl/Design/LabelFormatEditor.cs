using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Dundas.Charting.WebControl.Design
{
	#region LabelFormatEditor class

	/// <summary>
	/// Show a LabelFormatEditor dialog box
	/// </summary>
	internal class LabelFormatEditor : UITypeEditor
	{
		// Private data members

		// Windows Forms editor service
		private System.Windows.Forms.Design.IWindowsFormsEditorService	edSvc = null;

		// Methods

		#region Editor Methods

        /// <summary>
        /// EditValue
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context instance, a provider or an editor service, the value is returned
			// unchanged.
			if (context != null && context.Instance != null && provider != null)
			{
				this.edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService
					(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if (this.edSvc != null)
				{
					// Create data classes editor form
					LabelFormatEditorForm labelEditorForm = new LabelFormatEditorForm();
					// The cast throws for a value that is neither null nor a string.
					labelEditorForm.resultFormat = (string)value;
					
					// Show editor form
					this.edSvc.ShowDialog(labelEditorForm);

					// The form's result is taken whatever way the dialog was closed, so the form
					// must keep the original value on cancel.
					value = labelEditorForm.resultFormat;
				}
			}
			return value;
		}

        /// <summary>
        /// GetEditStyle
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// See if we need a modal form to edit the value
			if (context != null && context.Instance != null)
			{
                // Modal makes the property grid show an ellipsis button that opens the form.
                return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}

		#endregion // Editor Methods
	}
	#endregion
}
