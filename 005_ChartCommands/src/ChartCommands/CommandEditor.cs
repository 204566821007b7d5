using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Dundas.Charting.WebControl;


namespace ChartCommands
{
	internal class CommandEditor : UITypeEditor
	{
		// Create a new UITypeEditor object.
		public CommandEditor()
		{
		}
		/// <summary>
		/// Gets the editing style of the editor.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>GetEditStyle returns the enumeration for our editing style.</returns>
		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}


		/// <summary>
		/// Begins displaying a UI with which the user can edit the current value of the object.
		/// </summary>
		/// <param name="context"> An ITypeDescriptorContext, which provides a format context.</param>
		/// <param name="provider">An IServiceProvider, which provides a set of services that are used in the process of editing the property.</param>
		/// <param name="value"> An Object, which contains the current value of the property being edited.</param>
		/// <returns>An Object containing the selected command.</returns>
		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) 
		{  
			// The value is returned unchanged unless a Command is being edited on an item that has
			// a ChartUI.
			if(!(value is Command))
				return value;
			if(context == null || context.Instance == null || context.PropertyDescriptor == null)
				return value;
			if(!(context.Instance is CommandUIItem))
				return value;
			if( ((CommandUIItem)context.Instance).ChartUI == null)
				return value;


						   
			ChartUI cui			= ((CommandUIItem)context.Instance).ChartUI;

			IWindowsFormsEditorService editorService =
				(IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			
			// No editor service is available outside a Windows Forms designer host, so nothing is
			// shown.
			if (editorService == null)
				return value;

			string stringValue = ((Command)value).Name;
			// DropDownControl returns when the drop-down closes, and the picker is disposed after
			// that.
			using (CommandPicker ctrlEditor = new CommandPicker(stringValue, context, editorService,cui))
			{
				editorService.DropDownControl(ctrlEditor);
				// The picked name is turned back into a command. When the result is assigned to
				// Command, the item's stored name changes with it.
				return cui.Commands.FindCommand(ctrlEditor.CurrentString);
			}
			
		}


		[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return false;
		}
	}



}
