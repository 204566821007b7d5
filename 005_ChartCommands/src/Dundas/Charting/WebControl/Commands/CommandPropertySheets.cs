using System;
using ChartCommands;
using System.Web;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Web.UI;

namespace Dundas.Charting.WebControl.Commands
{
	/// <summary>
	/// Summary description for CommandPropertySheets.
	/// </summary>
	internal class CommandPropertySheets : CommandExecutor
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		internal CommandPropertySheets () : 
			base(ChartCommandType.Properties)
		{}

		/// <summary>
		/// Retrieve the set of supported chart elements for this command.
		/// </summary>
		/// <returns>Supported Chart element types.</returns>
		protected internal override ContextElementType GetSupportedElements()
		{
			return	ContextElementType.Any;
		}

		#region Handle Shortcut Dialogs

		/// <summary>
		/// Handle the shortcut dialogs, if any.
		/// </summary>
		/// <param name="cmd"></param>
		/// <param name="selectedObject"></param>
		/// <param name="parameters"></param>
		private void HandleDialogs(Command cmd, object selectedObject, string parameters)
		{
			Chart chart = cmd.ChartUI.ChartObj;

			// The text after the "__GET_" prefix names the dialog; only the palette group submenu
			// is handled, and it is rendered at the click point into the "menu" callback output.
			if(parameters.CompareTo(ChartCommandType.SelectPaletteGroup.ToString()) == 0)
			{
				ChartToolbar toolbar = ChartToolbar.Create(chart);
				Command command = chart.UI.Commands.FindCommand(ChartCommandType.SelectPaletteGroup);

				using (Ajax.HtmlStringWriter writer = new Ajax.HtmlStringWriter())
				{
					toolbar.RenderSubMenu(
						writer, 
						command, 
						chart.CallbackManager.HitTestQuery.GetPointParam(),
						string.Empty);

					chart.CallbackManager.AddCallbackOutput("menu", writer.ToString());
				}
			}
		}

		#endregion

		#region Execution

		/// <summary>
		/// Execute the command.
		/// </summary>
		/// <param name="cmd">Command being executed.</param>
		/// <param name="selectedObject">Selected object (the chart, if no object has been selected).</param>
		/// <param name="parameters">Command parameters (could be ingore if it's not used by command).</param>
		/// <returns>Command result.</returns>
		internal override CommandResult Execute( Command cmd, object selectedObject, string parameters)
		{
			try
			{
				Chart chart = cmd.ChartUI.ChartObj;
				// Requests starting with "__GET_" only render a dialog and return before any
				// property page is built; the six characters of the prefix are skipped.
				if (parameters.StartsWith("__GET_"))
				{
					this.HandleDialogs(cmd, selectedObject, parameters.Substring(6));
					return new CommandResult();
				}

				// List of objects
				ArrayList objectList = new ArrayList();

				// Recreate selected object list
				ArrayList aObjectInfo = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.None);
				foreach(ObjectInfo objectInfo in aObjectInfo)
				{
					if( objectInfo.ElementType != ContextElementType.None )
					{
						objectInfo.GetElementObject();
						// For an axis or axis label hit on a grid, the grid itself is edited
						// instead of the axis context object.
						if( ( objectInfo.ElementType == ContextElementType.Axis || objectInfo.ElementType == ContextElementType.AxisLabel ) && 

							( objectInfo.HitTestObject is HitTestResult ) )
						{
							object tempObject = ((HitTestResult)objectInfo.HitTestObject).Object;
							if( tempObject is Grid)
							{
								objectList.Add( tempObject );
							}
							else
							{
								objectList.Add( objectInfo.GetElementObject() );
							}
						}
						else
						{
							objectList.Add( objectInfo.GetElementObject() );
						}
					}
				}

				// Selected object(s) could be null
				if(objectList.Count > 0)
				{
					// Several selections are passed as one list so the pages edit them together;
					// none gives null.
					if(objectList.Count > 1)
					{
						selectedObject = objectList;
					}
					else
					{
						selectedObject = objectList[0];
					}
				}
				else
				{
					selectedObject = null;
				}

				using (Ajax.ASP.PropertyPages propertyForm = new Ajax.ASP.PropertyPages())
				{
					// Set id of property form
					propertyForm.ID = chart.ID + "PPForm";
					chart.UI.LocalizationManager.Load();
					propertyForm.RightToLeft = chart.UI.LocalizationManager.RightToLeft;

					// Pass Reflection property page to create 
					propertyForm.InitializeAsUserControl(null);
					// Apply writes the values, keeps the earlier saved state and re-renders the
					// form in its container so validation messages appear.
					if(parameters.StartsWith("__apply__@"))
					{
						propertyForm.SetContext(chart, selectedObject, parameters.Replace("__apply__@", ""));
						propertyForm.ApplyChart();

						// Do not save the state - to keep the last state 
						chart.CallbackManager.SetOutputSuppressed(true);

						// Re-render form (if validation failed)
						this.RenderForm(chart, propertyForm, chart.ID + "PPForm_Container", true);
					}
					else if(parameters.StartsWith("__commit__@"))
					{
						// Commit writes the values only and renders no form.
						propertyForm.SetContext(chart, selectedObject, parameters.Replace("__commit__@", ""));
						propertyForm.ApplyChart();
					}
					else
					{
						propertyForm.SetContext(chart, selectedObject, parameters);
						this.RenderForm(chart, propertyForm, string.Empty, false);
						// Opening the pages renders only the form, so the chart image is not
						// redrawn.
						chart.CallbackManager.SetRenderPending(false);
					}
				}
			}
			catch(Exception e)
			{
				// An ArgumentException wrapped by a reflection call reports its own message, so
				// the user sees the validation text.
				if(e.InnerException != null && e.InnerException is ArgumentException)
				{
					return new CommandResult(false, e.InnerException.Message);
				}
				return new CommandResult(false, e.Message);
			}
			return new CommandResult();
		}

		/// <summary>
		/// Render property form
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="propertyForm"></param>
		/// <param name="id"></param>
		/// <param name="update"></param>
		private void RenderForm(
			Chart chart, Ajax.ASP.PropertyPages propertyForm, string id, bool update)
		{
			// The prefix tells the client whether to open a new popup or to update the named
			// container; the title and a right-to-left flag of 1 or 0 follow it, separated by "@".
			string formPrefix = update ? "ds_popup_update@" + id + "@" : "ds_popup@";

			using (Ajax.HtmlStringWriter writer = new Ajax.HtmlStringWriter())
			{
				// Render page and get text
				propertyForm.RenderControl(writer);
				formPrefix += propertyForm.Text + "@@" + (propertyForm.RightToLeft ? "1" : "0");

				chart.CallbackManager.AddCallbackOutput(formPrefix, writer.ToString());

				// Register close script
				propertyForm.RegisterCloseScript();
			}
		}
		#endregion
	}
}
