#region Using directives

using System;
using System.Drawing;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

#endregion

namespace ChartCommands
{
	#region SpacerCommand class

	internal class SpacerCommand : ChartCommandBase
	{
		#region Constructors

		/// <summary>
		/// SpacerCommand class constructor. Creates a new instance of SpacerCommand class and sets command type.
		/// </summary>
		internal SpacerCommand() : base(Dundas.Charting.WebControl.ChartCommandType.Spacer)
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Generates image for the spacer command.
		/// </summary>
		/// <returns>Generated image.</returns>
		protected internal override Bitmap GenerateImage()
		{
			// The caller owns the returned bitmap and must dispose it. The 4x16 image is filled
			// entirely with magenta and has no other drawing.
			Bitmap bitmap = new Bitmap(4, 16);

			// The Graphics object is disposed before the bitmap is returned, and the bitmap stays
			// valid after that.
			using(Graphics g = Graphics.FromImage(bitmap))
			{
				// Clear bitmap
				g.Clear(Color.Magenta);
			}
			return bitmap;
		}

		#endregion
	}


	#endregion

	#region "CopyCommand"

	internal class CopyCommand : ChartCommand, ClientOnlyCommand
	{
	
		#region "Class constructor"

		/// <summary>
		/// CopyCommand class constructor. Creates a new instance of CopyCommand class and sets command type.
		/// </summary>
		internal CopyCommand() : base(Dundas.Charting.WebControl.ChartCommandType.Copy)
		{
		}

		#endregion 
		
		#region "Public methods"
			   
		/// <summary>
		/// Returns true if specified command supports its state (e.g. if it is checked).
		/// </summary>
		internal override bool IsSupportState()
		{
			// The copy command reports that it supports state.
			return true;
		}

		/// <summary>
		/// Determines whether the copy command should be enabled.
		/// </summary>
		/// <param name="cmd">Copy command reference.</param>
		/// <param name="context">Copy command selected object.</param>
		/// <param name="parameters">Copy command context parameters.</param>
		/// <returns>True if command is enabled.</returns>
		internal override bool GetEnableState(Dundas.Charting.WebControl.Command cmd, object context, string parameters)
		{
			// Copy command not supported by netscape browsers
			System.Web.HttpContext current = System.Web.HttpContext.Current;
			// HttpContext.Current is null outside a request, so the command is then disabled. Only
			// the exact browser name "IE" enables it; every other name disables it.
			return current != null 
				&& current.Request.Browser.Browser == "IE";
		}

		/// <summary>
		/// Copies image to clipboard if command executed.
		/// </summary>
		/// <param name="cmd">CopyCommand to execute.</param>
		/// <param name="selectedObject">Selected object.</param>
		/// <param name="parameters">Command parameters.</param>
		/// <returns>Result of executing.</returns>
		internal override CommandResult Execute(Dundas.Charting.WebControl.Command cmd, object selectedObject, string parameters)
		{
			// Get chart UI reference
			if (cmd.ChartUI == null)
			{
				// When no chart UI owns the command, a failed result with a message is returned
				// instead of throwing.
				return new CommandResult(false, Dundas.Charting.WebControl.ChartUI.a("NoOwnerChart", new object[0]));
			}
			Dundas.Charting.WebControl.Chart chart = cmd.ChartUI.a();

			// Save Callback manager state
			this.CopyImageToClipboard(chart);

			// Get selected object
			ContextElement selectedContextObject = null;
			// Only Series targets are collected. The first one wins, and when there are none the
			// chart's first series is used.
			ArrayList selectedObjects = base.CollectTargets(cmd, selectedObject, parameters, Dundas.Charting.WebControl.ContextElementType.Series);
			if(selectedObjects.Count > 0)
			{
				selectedContextObject = (ContextElement)selectedObjects[0];
			}
			else if(chart.Series.Count > 0)
			{
				selectedContextObject = ContextElement.a(chart.Series[0], chart);
			}
			else
			{
				// The only remaining possibility is that the user has clicked on the chart element itself.
				selectedContextObject = null;
			}

				
			// Once a chart is reached, the result is always the default one. The clipboard script
			// is already queued on the callback manager by this point.
			return new CommandResult();
		}

		#endregion

		#region "Internal methods"

		/// <summary>
		/// Function copies image to clipboard. 
		/// Not supported in non Microsoft browsers.
		/// </summary>
		/// <param name="chart">Chart reference.</param>
		private void CopyImageToClipboard(Dundas.Charting.WebControl.Chart chart)
		{
			using(System.IO.MemoryStream imageStream = new System.IO.MemoryStream())
			{
				// The chart is rendered into the stream before conversion. The stream is disposed
				// when the using block ends, so it must be consumed inside it.
				chart.Save(imageStream);
				string src = Dundas.Charting.WebControl.ChartHttpHandler.a(chart, imageStream, chart.ImageType, String.Empty);

				// src is placed inside a single-quoted script literal, so it must not contain a
				// single quote.
				chart.CallbackManager.AddCallbackOutput("command", "clipboard('" + src + "');");
			}
		}

		/// <summary>
		/// Save selected series values to clipboard
		/// </summary>
		/// <param name="chart">Chart control</param>
		/// <param name="contextObject">Selected context object</param>
		/// <returns>True if saved</returns>
		private bool CopyValuesToClipboard(Dundas.Charting.WebControl.Chart chart, ContextElement contextObject)
		{
			Dundas.Charting.WebControl.Series series = contextObject.aho;

			if(series != null)
			{
				System.Text.StringBuilder data = new System.Text.StringBuilder();
				string pointValue = String.Empty;
				foreach( Dundas.Charting.WebControl.DataPoint point in series.Points)
				{
					// Each point becomes one line with the X text followed directly by the Y
					// texts. For example, X "1" and Y values "2","3" give "12;3".
					pointValue = LabelFormatter.a(point.Series.aqk, point, point.XValue, String.Empty, point.Series.XValueType, Dundas.Charting.WebControl.ChartElementType.DataPoint);
					data.AppendFormat("{0}", pointValue);
					for(int valueIndex = 0; valueIndex < point.YValues.Length; valueIndex++)
					{
						pointValue = LabelFormatter.a(point.Series.aqk, point, point.YValues[valueIndex], String.Empty, point.Series.YValueType, Dundas.Charting.WebControl.ChartElementType.DataPoint);
						data.AppendFormat("{0}", pointValue);						
						// The semicolon goes only between Y values, never after the last one.
						if(valueIndex < point.YValues.Length - 1)
						{
							data.Append(';');
						}
					}
					data.Append(Environment.NewLine);
				}

				// Replace characters in string to fit to HTML string
				string formattedData = data.ToString().Replace(@"""", @"""").Replace( "'", @"\'" ).Replace( "<", @"\x3C").Replace(">", @"\x3E");

				// Send selected values to client side
				chart.CallbackManager.AddCallbackOutput("command", "clipboardRaw('" + formattedData + "\r\n');");

				return true;
			}

			// Nothing is sent when the context element has no series.
			return false;
		}

		#endregion

	}

	#endregion
	
	#region "PasteCommand class"

	internal class PasteCommand : ChartCommand
	{

		#region "Class constructor"

		/// <summary>
		/// PasteCommand class constructor. Creates a new instance of PasteCommand class and sets command type.
		/// </summary>
		internal PasteCommand() : base(Dundas.Charting.WebControl.ChartCommandType.Paste)
		{
		}

		#endregion 
	
		#region "Public methods"
		  /// <summary>
		/// Returns true if specified command supports its state (e.g. if it is checked).
		/// </summary>
		internal override bool IsSupportState()
		{
			// The paste command reports that it supports state even though it is never enabled.
			return true;
		}

		/// <summary>
		/// Returns a value indicating whether command is disabled or not.
		/// </summary>
		/// <param name="cmd">Command to check.</param>
		/// <param name="context">Command context.</param>
		/// <param name="parameters">Command parameters.</param>
		/// <returns>True if command is enabled else false.</returns>
		internal override bool GetEnableState(Dundas.Charting.WebControl.Command cmd, object context, string parameters)
		{
			// Paste is disabled for every context and parameter.
			return false;
		}

		#endregion

	}

	#endregion
}
