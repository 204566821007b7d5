using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// Drop-down list of the chart's commands that CommandEditor shows in the property grid; picking a
	/// command closes the drop-down.
	/// </summary>
	internal class CommandPicker : ListBox
	{
		private readonly IWindowsFormsEditorService editorService;

		internal CommandPicker(string currentString, ITypeDescriptorContext context, IWindowsFormsEditorService editorService, ChartUI chartUI)
		{
			this.editorService = editorService;
			this.CurrentString = currentString;
			this.BorderStyle = BorderStyle.None;
			foreach (Command command in chartUI.Commands)
			{
				this.Items.Add(command.Name);
			}
			this.SelectedItem = currentString;
		}

		/// <summary>
		/// Name of the picked command.
		/// </summary>
		internal string CurrentString { get; private set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (this.SelectedItem != null)
			{
				this.CurrentString = (string)this.SelectedItem;
			}
			this.editorService.CloseDropDown();
		}
	}
}
