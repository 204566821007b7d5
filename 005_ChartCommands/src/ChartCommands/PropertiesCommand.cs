using System;
using System.Web.UI;
using System.IO;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;

using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Designers;
using Dundas.Charting.WebControl.Ajax.ASP;

namespace ChartCommands
{
	/// <summary>
	/// Command that shows the chart properties dialog.
	/// </summary>
	internal class PropertiesCommand : ChartCommand
	{
        #region Constructors

        internal PropertiesCommand() : base(ChartCommandType.Properties)
        {
        }

		#endregion
 

		#region Default protected methods
		/// <summary>
		/// Gets a list of elements this command supports. Chart will enable/disable command accordingly.
		/// </summary>
		/// <returns>List of elements thsi command supports</returns>
        protected internal override ContextElementType GetSupportedElements()
		{
			return ContextElementType.Any;
		}
		#endregion

        #region Execute

		/// <summary>
		/// Renders the palette group sub menu into the callback output.
		/// </summary>
		/// <param name="cmd">Command.</param>
		/// <param name="selectedObject">Context object.</param>
		/// <param name="parameters">Menu command name.</param>
		private void ShowContextMenu(Command cmd, object selectedObject, string parameters)
		{
			Chart chart = cmd.ChartUI.Chart;
			// Only the palette-group submenu is handled here; any other menu name produces no
			// output.
			if (parameters.CompareTo(ChartCommandType.SelectPaletteGroup.ToString()) == 0)
			{
				ChartToolbar toolbar = ChartToolbar.Create(chart);
				Command paletteCommand = chart.UI.Commands.FindCommand(ChartCommandType.SelectPaletteGroup);
				using (StringHtmlWriter writer = new StringHtmlWriter())
				{
					toolbar.RenderSubMenu(writer, paletteCommand, chart.CallbackManager.GetCallbackContext().GetMenuLocation(), string.Empty);
					chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓖᓎᓗᓞ"), writer.ToString());
				}
			}
		}

		/// <summary>
		/// Execute command.
		/// </summary>
		/// <param name="cmd">Command.</param>
        /// <param name="selectedObject">Context object.</param>
		/// <param name="parameters">Command parameters.</param>
        /// <returns>State of the command execution and log string error message.</returns>
        internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
            try
            {
                // Get chart object
                Chart chart = cmd.ChartUI.Chart;

                // A menu request carries a six-character prefix, which is stripped before the
                // remainder is passed on as the menu command name. This assumes parameters is not
                // null.
                if(parameters.StartsWith(StringDecoder.Decode("ᓈᓈᒰᒮᒽᓈ")))
                {
                    this.ShowContextMenu( cmd, selectedObject, parameters.Substring(6));
                    return new CommandResult();
                }

                // Collect objects ///////////////////////////////////////////////
                ArrayList contextObjectList = new ArrayList();

			    ArrayList elements = this.CollectTargets(cmd, selectedObject, parameters, ContextElementType.None);
			    foreach(CommandVisibilityFilter bo in elements)
			    {
                    // Elements with no recognized context type are dropped before the dialog is
                    // built.
                    if (bo.ContextType != ContextElementType.None)
                    {
                        bo.GetClientObjects();
                        if (bo.ContextType == ContextElementType.Axis ||
                            bo.ContextType == ContextElementType.AxisLabel)
                        {
                            // For an axis hit, a grid that was hit directly is passed to the
                            // dialog itself rather than the axis wrapper's client objects, so the
                            // grid's own properties are edited.
                            if (bo.ContextObject is HitTestResult)
                            {
                                object contObj = ((HitTestResult)bo.ContextObject).Object;

                                if (contObj is Grid)
                                {
                                    contextObjectList.Add(contObj);
                                }
                                else
                                {
                                    contextObjectList.Add(bo.GetClientObjects());								
                                }
                            }
                            else
                            {
                                contextObjectList.Add(bo.GetClientObjects());
                            }
                        }
                        else
                        {
                            contextObjectList.Add(bo.GetClientObjects());
                        }
                    }
			    }

                // Convert to ArrayList or single object and pass to Chart Property Dialog
                if (contextObjectList.Count > 0)
                {
                    // The dialog gets one object when exactly one is selected, a list when several
                    // are, and null when none are.
                    if (contextObjectList.Count > 1)
                    {
                        selectedObject = contextObjectList;
                    }
                    else
                    {
                        selectedObject = contextObjectList[0];
                    }
                }
                else
                {
                    selectedObject = null;
                }


                bool isChartEnableEventValidation = chart.Page.EnableEventValidation;

                // Show property dialog
                using (PropertyPages pDialog = new PropertyPages())
                {
                    pDialog.ID = chart.ID + StringDecoder.Decode("ᒹᒹᒯᓘᓛᓖ");

                    chart.UI.LocalizationManager.Load();
                    pDialog.RightToLeft = chart.UI.LocalizationManager.IsRightToLeft();

                    #region Show according to the command type


					// Initialized with no page, so the dialog is rendered on its own into the
					// callback output rather than added to the page.
					pDialog.InitializeAsUserControl((Page)null);

					// The parameter prefix selects the mode. The first prefix applies changes and
					// then reopens the dialog in a named container. The second only applies
					// changes. Anything else opens a new picker. The prefix is removed before the
					// rest is passed as the dialog context.
					if(parameters.StartsWith(StringDecoder.Decode("ᓈᓈᓊᓙᓙᓕᓢᓈᓈᒩ")))
					{
						// Set chart object
						pDialog.SetContext(chart, selectedObject, parameters.Replace(StringDecoder.Decode("ᓈᓈᓊᓙᓙᓕᓢᓈᓈᒩ"), ""));
						pDialog.ApplyChart();

						// The normal callback action is suppressed here so that the reopened
						// dialog output is not replaced.
						chart.CallbackManager.IgnoreCallbackAction(true);

						this.OnShowOpenPopupAction(chart, pDialog, string.Concat(chart.ID, StringDecoder.Decode("ᒹᒹᒯᓘᓛᓖᓈᒬᓘᓗᓝᓊᓒᓗᓎᓛ")), true);
					}
					else if(parameters.StartsWith(StringDecoder.Decode("ᓈᓈᓌᓘᓖᓖᓒᓝᓈᓈᒩ")))
					{
						// Set chart object
						pDialog.SetContext(chart, selectedObject, parameters.Replace(StringDecoder.Decode("ᓈᓈᓌᓘᓖᓖᓒᓝᓈᓈᒩ"), ""));
						pDialog.ApplyChart();
					}
					else
					{
						// Set chart object
						pDialog.SetContext(chart, selectedObject, parameters);

						// Show picker dialog
						this.OnShowOpenPopupAction(chart, pDialog, string.Empty, false);
						// This is called after the popup output has been added, so the callback
						// still delivers the dialog.
						chart.CallbackManager.ResetCallbackAction(false);
					}

                    #endregion
                }

                /////////////////////////////////////////////////////////////////////
            }
            catch(Exception e)
            {
                // An argument error wrapped by reflection or a property setter is unwrapped, so
                // the user sees the inner message.
                if (e.InnerException != null && e.InnerException is System.ArgumentException)
                {
                    return new CommandResult(false, e.InnerException.Message);
                }
                else
                {
                    return new CommandResult(false, e.Message);
                }
            }

            // Execution successful
            return new CommandResult();
		}

        #endregion // Execute

        #region Helper methods

        /// <summary>
        /// Creates container window and shows properties window in it.
        /// </summary>
        /// <param name="chart">chart object.</param>
        /// <param name="pgBox">Picker.</param>
        /// <param name="id">Container window id. Specify as string.Empty if the container window should created on the client side.</param>
        /// <param name="autoOpen">Indicats if the window should open automatically. If is false the container should be opened by explicitlly calling window.Open() method from the client.</param>
        private void OnShowOpenPopupAction(Chart chart, PropertyPages pgBox, string id, bool autoOpen)
        {
            // With autoOpen, the script key carries the container id so the client opens that
            // window directly. Otherwise the client has to create and open the container itself.
            string script = (autoOpen) ? string.Concat(StringDecoder.Decode("ᓍᓜᓈᓙᓘᓙᓞᓙᓈᓞᓙᓍᓊᓝᓎᒩ"), id, StringDecoder.Decode("ᒩ")) : StringDecoder.Decode("ᓍᓜᓈᓙᓘᓙᓞᓙᒩ");

            using (StringHtmlWriter ct = new StringHtmlWriter())
            {
                // The control must be rendered before Text is read, and before the output and
                // close script are registered.
                pgBox.RenderControl(ct);
                script = script + pgBox.Text + StringDecoder.Decode("ᒩᒩ") + ((pgBox.RightToLeft) ? StringDecoder.Decode("ᒚ") : StringDecoder.Decode("ᒙ"));

                chart.CallbackManager.AddCallbackOutput(script, ct.ToString());

                pgBox.RegisterCloseScript();
            }
        }

        #endregion
	}
}
