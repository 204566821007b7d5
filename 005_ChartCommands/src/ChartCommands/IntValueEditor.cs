using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace ChartCommands
{
	/// <summary>
	/// Used for editing integer or byte values in a drop-down control.
	/// </summary>
	internal class IntValueEditor : UITypeEditor
	{
		// holds windows forms editor service of the designer
		private IWindowsFormsEditorService windowsFormsService = null;
		
		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the System.Drawing.Design.UITypeEditor.GetEditStyle method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if(context != null && context.Instance != null && provider != null)
			{
				// Kept in a field because OnClose needs the same service to close the drop-down.
				windowsFormsService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if(windowsFormsService != null)
				{
					//Create the drop-down control.
					ValueDropDown dropDown = new ValueDropDown();
                    // The close handler lets the drop-down end the blocking DropDownControl call
                    // by itself.
                    dropDown.AddCloseHandler(new EventHandler(OnClose));

					// Records the original type so a byte property gets a byte back.
					bool isInt = true;

					//Set the current value for menu selection.
					if(value is int)
					{
                        // A value that is neither int nor byte leaves the drop-down at its own
                        // default and is later replaced by an int.
                        dropDown.SetValue((int)value);
					}
					else if(value is byte)
					{
						isInt = false;
                        dropDown.SetValue((int)((byte)value));
					}
					
					//Show our custom control.
					windowsFormsService.DropDownControl(dropDown);
					
					//Read the new value.
					if(isInt)
					{
                        value = dropDown.GetValue();
					}
					else
					{
                        // In an unchecked context the cast wraps values above 255; e.g. 300
                        // becomes 44.
                        value = (byte)dropDown.GetValue();
					}
					
				}
            }

            return value;
		}

		/// <summary>
		/// Gets the editor style used by the System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object) method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>A UITypeEditorEditStyle of this value indicates the style of editor used by System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)/// </returns>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			
			return base.GetEditStyle (context);
		}
		
		/// <summary>
		/// Close the dropdown control.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void OnClose(object source, EventArgs e)
		{
			// Guards against a close event arriving when no service was obtained.
			if(windowsFormsService != null)
			{
				windowsFormsService.CloseDropDown();
			}
		}
	}
}
