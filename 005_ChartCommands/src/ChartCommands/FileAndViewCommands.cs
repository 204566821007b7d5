/*
 * Implements chart toolbar commands that load or reset saved chart settings, save the chart as an
 * image or a serialized file, print it, and toggle 3D options on chart areas. Each class derives
 * from CommandExecutor and is built with a ChartCommandType. Group types report themselves as
 * containers or mixed items and list their sub-commands, while leaf types do the work in Execute.
 * Load, reset and save overwrite the serializer's SerializableContent and NonSerializableContent
 * filters for one operation and then put back the saved values. Save and print write straight to
 * the current HTTP response, and the 3D toggles flip Area3DStyle flags on the selected chart
 * areas, or on every area when nothing is selected.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ComponentModel.Design;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Commands;


namespace ChartCommands
{
	/// <summary>
	/// Chart load and reset commands.
	/// </summary>
	internal class CommandLoad : CommandExecutor
	{
		#region Constructor

		/// <summary>
		/// A CommandLoad whose type name starts with neither of the two decoded prefixes is
		/// rejected here with an ArgumentException, so a wrong type fails when the command is built
		/// rather than being ignored by Execute's switch.
		/// </summary>
		internal CommandLoad(ChartCommandType type)
			: base(type)
		{
			this.checkCommandType( type );
		}

		#endregion

		#region Command Interface


        /// <summary>
        /// Gets the type of this command.
        /// </summary>
        /// <returns>Command type as defined in CommandInterfaceType.</returns>
        protected internal override CommandInterfaceType GetCommandIType()
        {
            // Only LoadGroup is shown as a container holding the entries listed in
            // GetSubCommandTypes; the leaf load and reset types keep the base interface type.
            if (this.Type == ChartCommandType.LoadGroup)
            {
                return CommandInterfaceType.Container;
            }

            return base.GetCommandIType();
        }

        /// <summary>
        /// Returns command's sub-commands.
        /// </summary>
        /// <returns>Sub-commands list.</returns>
        protected internal override ChartCommandType[] GetSubCommandTypes()
        {
            if (this.Type == ChartCommandType.LoadGroup)
            {
                // The array order is the menu order, and the Separator entry splits the two load
                // entries from the reset entry.
                return new ChartCommandType[] { 
					ChartCommandType.LoadAppearance,
					ChartCommandType.LoadAll,
					ChartCommandType.Separator,
					ChartCommandType.ResetAppearance
				};
            }

            return base.GetSubCommandTypes();
        }

        #endregion

		#region Check Methods

		private void checkCommandType( ChartCommandType requestedType )
		{
			if( !requestedType.ToString().StartsWith(StringDecoder.Decode("ᒵᓘᓊᓍ"))
				&& !requestedType.ToString().StartsWith(StringDecoder.Decode("ᒻᓎᓜᓎᓝ")) )
				throw (new ArgumentException(
					ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒽᓢᓙᓎᒶᓎᓜᓜᓎᓍᒾᓙ"), new object[] { requestedType.ToString(), typeof(CommandLoad).ToString() })
					));
		}

		#endregion

		#region Command Execution
		
		/// <summary>
		/// Executes a specific command.
		/// </summary>
		/// <param name="cmd">Command to execute.</param>
		/// <param name="selectedObject">Command's context if there is one at all.</param>
		/// <param name="parameters">Command's parameters for current execution.</param>
		/// <returns>Result of the command execution.</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Response has object")]
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			// With no ChartUI there is no chart to work on, so a failed CommandResult with a
			// formatted message is returned instead of throwing.
			if (cmd.ChartUI == null)
			{
				return new CommandResult( false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]) );
			}
			Chart chart = cmd.ChartUI.ChartObj;

			// Get current command.			
			ChartCommandType currentCommand = this.Type;

			// An empty id makes loadChartType emit client callback markup instead of loading from
			// storage, so this default decides which of the two load paths runs.
			string id = string.Empty;

			// ParseParams turns the raw parameter string into a dictionary, and the id is taken
			// only if the decoded key is present.
			StringDictionary parametersCollection = CommandExecutor.ParseParams(parameters);
			if (parametersCollection.ContainsKey(StringDecoder.Decode("ᓏᓒᓕᓎ")))
			{
				id = parametersCollection[StringDecoder.Decode("ᓏᓒᓕᓎ")];
			}

			// Any exception from storage retrieval or deserialization becomes a failed
			// CommandResult carrying the exception message. A type not named in the switch, such
			// as LoadGroup, does nothing and falls through to the plain result.
			try
			{
				switch (currentCommand)
				{
					case ChartCommandType.LoadAppearance:
						this.loadChartType(chart, true, id, cmd);
						break;

					case ChartCommandType.LoadAll:
						this.loadChartType(chart, false, id, cmd);
						break;
					case ChartCommandType.ResetAppearance:
						// Reset is always called with true here, so only the appearance content is
						// reset.
						this.resetChartType( chart, true );
						break;
				}
			}
			catch (Exception ex)
			{
				return new CommandResult(false, ex.Message);
			}

			return new CommandResult();
		}

		/// <summary>
		/// Determins if this command's state can be pushed.
		/// </summary>
		/// <returns>True if command's state may be pushed. False otherwise.</returns>
		internal override bool IsSupportState()
		{
			return true;
		}

		/// <summary>
		/// Gets command enabled status.
		/// </summary>
		/// <param name="cmd">Command object to get enabled state for.</param>
		/// <param name="context">Command's context.</param>
		/// <param name="parameters">Command's parameters.</param>
		/// <returns>Enabled state of command.</returns>
		internal override bool GetEnableState(Command cmd, object context, string parameters)
		{
			// Loading a named file reads from the handler's storage, so the command is enabled
			// only when that storage is enabled.
			return ChartHttpHandler.IsStorageEnabled();
		}
		#endregion
		
		#region Load and reset implementation

		/// <summary>
		/// Loads chart saved to restore from the server storage
		/// </summary>
		/// <param name="chart">Chart control object to load with saved data from storage.</param>
		/// <param name="useTemplate">When template is used elements which are depends on data are not saed or resored from cache</param>
		/// <param name="filename">Previously saved Chart</param>
		/// <param name="cmd">Command object the callback output is created for.</param>
		private void loadChartType(Chart chart, bool useTemplate, string filename, Command cmd)
		{
			// A non-empty name is read from server storage and loaded. An empty name instead
			// registers client output that lets the user choose what to load.
			if (filename != string.Empty)
			{
				byte[] buffer;

				// Retrieve the data from the chart image storage
				ChartHttpHandler.GetSettings().GetStorageHandler().Retrieve(ChartHttpHandler.GetSettings(), filename, out buffer);
				
				// Load the chart type
				if (buffer != null)
				{
					// Load the chart type from the buffer
					using (MemoryStream ms = new MemoryStream(buffer))
						this.loadChartType(chart, useTemplate, ms);
				}
			}
			else
			{
				// The callback reference is built from the command's name wrapped in hot-region
				// script, so whatever the client sends back is routed to this command with a file
				// parameter.
				string serializerChart = chart.CallbackManager.GetPrefixedCallbackReference(StringDecoder.Decode("ᓌᓖᓍ"), ChartRenderingHelper.FormatHotRegionScript(cmd.Name, StringDecoder.Decode("ᓏᓒᓕᓎᒦᒍᒑᓏᓒᓕᓎᒒ"), false, Point.Empty));
				
				// The markup is put together from fixed decoded fragments, the handler path and
				// the callback reference built above.
				string data = StringDecoder.Decode("ᒥᓒᓏᓛᓊᓖᓎᒉᒉᓜᓛᓌᒦᒋ")
					+ ChartHttpHandler.GetHandlerPath()
					+ StringDecoder.Decode("ᓌᓖᓍᓜᒦ")
					+ serializerChart
					+ StringDecoder.Decode("ᒋᒉᓠᓒᓍᓝᓑᒦᒋᒜᒟᒙᓙᓡᒋᒉᓑᓎᓒᓐᓑᓝᒦᒋᒡᒟᓙᓡᒋᒉᓏᓛᓊᓖᓎᓋᓘᓛᓍᓎᓛᒦᒋᒙᒋᒉᓖᓊᓛᓐᓒᓗᓑᓎᓒᓐᓑᓝᒦᒋᒙᒋᒉᓖᓊᓛᓐᓒᓗᓠᓒᓍᓝᓑᒦᒋᒙᒋᒉᓜᓌᓛᓘᓕᓕᓒᓗᓐᒦᒋᓗᓘᒋᒉᓜᓝᓢᓕᓎᒦᒋᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᒉᓀᓑᓒᓝᓎᒤᓠᓒᓍᓝᓑᒣᒜᒟᒙᓙᓡᒤᓑᓎᓒᓐᓑᓝᒣᒡᒟᓙᓡᒤᒋᒧᒥᒘᓒᓏᓛᓊᓖᓎᒧ");
				
				// Add data 
				chart.CallbackManager.AddCallbackOutput(StringDecoder.Decode("ᓍᓜᓈᓙᓘᓙᓞᓙᒩ") + cmd.Text, data);
			}
		}

		/// <summary>
		/// Loads chart type from stream.
		/// </summary>
		/// <param name="chart">Chart control object to load data to.</param>
		/// <param name="useTemplate">When template is used elements which are depends on data are not saed or resored from cache</param>
		/// <param name="stream">Stream containing data.</param>
		private void loadChartType(Chart chart, bool useTemplate, Stream stream)
		{
			// The current filters are kept so they can be put back after loading. If Load throws,
			// the restoring lines are not reached and the exception goes on to Execute's catch.
			string serChart = chart.Serializer.SerializableContent;
			string nonSerChart = chart.Serializer.NonSerializableContent;

			// Load charts
			chart.Serializer.Content = useTemplate ? SerializationContent.Appearance : SerializationContent.All;
			chart.Serializer.TemplateMode = useTemplate;
			// This fixed decoded list is set as the non-serializable filter, so those properties
			// are left out of the load.
			chart.Serializer.NonSerializableContent = StringDecoder.Decode("ᒬᓑᓊᓛᓝᒗᓀᓒᓍᓝᓑᒕᒉᒬᓑᓊᓛᓝᒗᒱᓎᓒᓐᓑᓝᒕᒉᒬᓑᓊᓛᓝᒗᒼᓒᓣᓎᒕᒉᒬᓑᓊᓛᓝᒗᒾᒲᒕᒉᒬᓑᓊᓛᓝᒾᒲᒗᒓᒕᒉᒽᓘᓘᓕᓋᓊᓛᒪᓝᓝᓛᓒᓋᓞᓝᓎᓜᒗᒓᒕᒉᒬᓘᓗᓝᓎᓡᓝᒶᓎᓗᓞᒪᓝᓝᓛᓒᓋᓞᓝᓎᓜᒗᒓᒕᒉᒬᓘᓖᓖᓊᓗᓍᒗᒓᒕᒉᒬᓘᓖᓖᓊᓗᓍᒾᒲᒲᓝᓎᓖᒗᒓ");
			// When no serializable filter is set, a decoded default filter is used for this load.
			if (chart.Serializer.SerializableContent.Length == 0)
			{
				chart.Serializer.SerializableContent = StringDecoder.Decode("ᒓᒗᒓ");
			}
			// With this set, Load skips XML attributes it does not recognize instead of failing on
			// them.
			chart.Serializer.IgnoreUnknownXmlAttributes = true;
			chart.Serializer.Load(stream);

			// Preserve current (selection) settings
			chart.Serializer.SerializableContent = serChart;
			chart.Serializer.NonSerializableContent = nonSerChart;
		}

		/// <summary>
		/// Resets chart.
		/// </summary>
		/// <param name="chart">Chart control object to restore data</param>
		/// <param name="useTemplate">When template is used elements which are depends on data are not saed or resored from cache</param>
		private void resetChartType( Chart chart, bool useTemplate )
		{
			// The same save-and-restore pattern as the stream load: the filters are kept here and
			// assigned back after Reset.
			string serChart = chart.Serializer.SerializableContent;
			string nonSerChart = chart.Serializer.NonSerializableContent;

			// Reset current chart
			chart.Serializer.Content = useTemplate ? SerializationContent.Appearance : SerializationContent.Default;
			chart.Serializer.NonSerializableContent = StringDecoder.Decode("ᒓᒗᒓ");
			if (chart.Serializer.SerializableContent.Length == 0)
			{
				chart.Serializer.SerializableContent = StringDecoder.Decode("ᒓᒗᒓ");
			}
			chart.Serializer.Reset();

            // Only a full reset that leaves no series adds a chart area, a series and a legend,
            // all under the same decoded name, so the chart still has something to draw.
            if (!useTemplate && chart.Series.Count == 0)
            {
                chart.ChartAreas.Add(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ"));
                chart.Series.Add(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ"));
                chart.Legends.Add(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝ"));
            }
			// Restore properties
			chart.Serializer.SerializableContent = serChart;
			chart.Serializer.NonSerializableContent = nonSerChart;
		}

		#endregion
	}

	/// <summary>
	/// Represents save actions.
	/// </summary>
	internal class CommandSave : CommandExecutor, ClientOnlyCommand, PageCallbackCommand
	{
		#region Constructor
		internal CommandSave(ChartCommandType type)
			: base(type)
		{
		}
		#endregion

		#region Command Interface


		protected internal override CommandInterfaceType GetCommandIType()
		{
			// Only SaveGroup is shown as a container. SaveImage, SaveAppearance and SaveAll keep
			// the base interface type.
			if (this.Type == ChartCommandType.SaveGroup)
			{
				return CommandInterfaceType.Container;
			}

			return base.GetCommandIType();
		}

		/// <summary>
		/// Returns command's sub-commands.
		/// </summary>
		/// <returns>Sub-commands list.</returns>
		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			if (this.Type == ChartCommandType.SaveGroup)
			{
				return new ChartCommandType[] { 
					ChartCommandType.SaveImage,
					ChartCommandType.SaveAppearance,
					ChartCommandType.SaveAll
				};
			}

			return base.GetSubCommandTypes();
		}
		#endregion
		#region Helper Methods

		/// <summary>
		/// Writes into ms either a rendered image (SaveImage) or the serializer's output (the other
		/// types). The extension must already be lower-cased and stripped by Execute.
		/// </summary>
		private void saveChart(Chart chart, string extension, MemoryStream ms)
		{
			// Save image
			if (this.type == ChartCommandType.SaveImage)
			{
				ChartImageFormat imageFormat = ChartImageFormat.Png;
				// The match uses IndexOf on a decoded string, so any substring match selects Jpeg.
				// An empty extension also selects Jpeg, because IndexOf of an empty string returns
				// 0.
				if (StringDecoder.Decode("ᓓᓙᓐᒕᓓᓙᓎᓐ").IndexOf(extension) != -1)
				{
					imageFormat = ChartImageFormat.Jpeg;
				}
				else if (StringDecoder.Decode("ᓋᓖᓙ") == extension)
				{
					imageFormat = ChartImageFormat.Bmp;
				}
				else if (StringDecoder.Decode("ᓝᓒᓏ") == extension)
				{
					imageFormat = ChartImageFormat.Tiff;
				}
				else if (StringDecoder.Decode("ᓐᓒᓏ") == extension)
				{
					imageFormat = ChartImageFormat.Gif;
				}
				else if (StringDecoder.Decode("ᓜᓟᓐ") == extension)
				{
					imageFormat = ChartImageFormat.Svg;
				}
				else if (StringDecoder.Decode("ᓙᓗᓐ") == extension)
				{
					// Png is the starting value, so this branch and any unmatched extension both
					// leave the Png format.
					imageFormat = ChartImageFormat.Png;
				}
				else if (StringDecoder.Decode("ᓎᓖᓏ") == extension)
				{
					imageFormat = ChartImageFormat.EmfPlus;
				}

				// The image branch returns here and never touches the serializer filters.
				chart.Save(ms, imageFormat);
				return;
			}

			// Save chart
			string serChart = chart.Serializer.SerializableContent;
			string nonSerChart = chart.Serializer.NonSerializableContent;

			// SaveAll writes All content. Every other non-image type writes Appearance only, in
			// TemplateMode.
			if (this.type == ChartCommandType.SaveAll)
			{
				chart.Serializer.Content = SerializationContent.All;
			}
			else
			{
				chart.Serializer.Content = SerializationContent.Appearance;
				chart.Serializer.TemplateMode = true;
			}
			// Clearing the non-serializable filter means no properties are left out of the saved
			// output.
			chart.Serializer.NonSerializableContent = "";
			if (chart.Serializer.SerializableContent.Length == 0)
			{
				chart.Serializer.SerializableContent = StringDecoder.Decode("ᒓᒗᒓ");
			}
			chart.Serializer.Save(ms);

			// Preserve current (selection) settings
			chart.Serializer.SerializableContent = serChart;
			chart.Serializer.NonSerializableContent = nonSerChart;
		}
		#endregion

		#region Command Execution
		
		internal override bool IsSupportState()
		{
			return true;
		}

		internal override bool GetEnableState(Command cmd, object context, string parameters)
		{
			// Execute writes the file into the current response, so the command is enabled only
			// while an HTTP request is being handled.
			return (HttpContext.Current != null);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Response has object")]
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			HttpContext httpContext = HttpContext.Current;
			
			if (cmd.ChartUI == null)
			{
				return new CommandResult( false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]) );
				
			}
			if (httpContext == null)
			{
				return new CommandResult( false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒲᓗᓌᓘᓛᓛᓎᓌᓝᒬᓘᓗᓝᓎᓡᓝ"), new object[0]) );
				
			}
			Chart chart = cmd.ChartUI.ChartObj;

			// Default file name to save
			string saveFilename = this.type == ChartCommandType.SaveImage ? StringDecoder.Decode("ᓌᓑᓊᓛᓝᒗᓙᓗᓐ") : StringDecoder.Decode("ᒽᓎᓖᓙᓕᓊᓝᓎᒚᒗᓡᓖᓕ");

			StringDictionary parametersCollection = CommandExecutor.ParseParams(parameters);
			if (parametersCollection.ContainsKey(StringDecoder.Decode("ᓏᓒᓕᓎ")))
			{
				saveFilename = parametersCollection[StringDecoder.Decode("ᓏᓒᓕᓎ")];
			}

			using (MemoryStream ms = new MemoryStream())
			{
				// The extension is lower-cased and a decoded character is removed, giving the form
				// that saveChart compares against.
				string extension = Path.GetExtension(saveFilename).ToLower().Replace(StringDecoder.Decode("ᒗ"), "");

		
				// Save selected object into memory stream
				this.saveChart(chart, extension, ms);

				
				// The response is cleared and the file alone is sent: flushed, then the rest of the
				// page's output is suppressed and the request completed (no Response.End, whose
				// thread abort may write its own text after the file).
				httpContext.Response.Clear();
				// The header value is a decoded prefix followed by the file name. The content type
				// is looked up by ChartHttpHandler from that same name.
				httpContext.Response.AppendHeader(StringDecoder.Decode("ᓌᓘᓗᓝᓎᓗᓝᒖᓍᓒᓜᓙᓘᓜᓒᓝᓒᓘᓗ"), StringDecoder.Decode("ᓊᓝᓝᓊᓌᓑᓖᓎᓗᓝᒤᒉᓏᓒᓕᓎᓗᓊᓖᓎᒦ") + saveFilename);
				httpContext.Response.ContentType = ChartHttpHandler.GetContentType(saveFilename);
				// ToArray copies the stream's bytes, so the response does not depend on ms after
				// the using block disposes it.
				httpContext.Response.BinaryWrite(ms.ToArray());
				httpContext.Response.Flush();
				httpContext.Response.SuppressContent = true;
				httpContext.ApplicationInstance.CompleteRequest();
			}
			return new CommandResult();
		}

		#endregion
	}

	/// <summary>
	/// Represents print actions.
	/// </summary>
	internal class CommandPrint : CommandExecutor, ClientOnlyCommand, PageCallbackCommand
	{
		#region Constructor
		/// <summary>
		/// The parameterless constructor is the plain Print command. The other constructor lets a
		/// subclass pass its own type.
		/// </summary>
		internal CommandPrint() : this(ChartCommandType.Print)
		{
		}

		internal CommandPrint(ChartCommandType type)
			: base(type)
		{
		}
		#endregion

		#region HTML generation
		/// <summary>
		/// Builds a complete page by placing the given HTML fragment between fixed decoded
		/// fragments. Execute uses it to return a page that holds only the chart image.
		/// </summary>
		internal static string LoadProperty(string fs)
		{

			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(StringDecoder.Decode("ᒥᒊᒭᒸᒬᒽᓂᒹᒮᒉᓑᓝᓖᓕᒉᒹᒾᒫᒵᒲᒬᒉᒋᒖᒘᒘᓀᒜᒬᒘᒘᒭᒽᒭᒉᓁᒱᒽᒶᒵᒉᒚᒗᒙᒉᒽᓛᓊᓗᓜᓒᓝᓒᓘᓗᓊᓕᒘᒘᒮᒷᒋᒉᒋᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓠᒜᒗᓘᓛᓐᒘᒽᒻᒘᓡᓑᓝᓖᓕᒚᒘᒭᒽᒭᒘᓡᓑᓝᓖᓕᒚᒖᓝᓛᓊᓗᓜᓒᓝᓒᓘᓗᓊᓕᒗᓍᓝᓍᒋᒧ"));
			builder.Append(StringDecoder.Decode("ᒥᓑᓝᓖᓕᒉᓡᓖᓕᓗᓜᒦᒋᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓠᒜᒗᓘᓛᓐᒘᒚᒢᒢᒢᒘᓡᓑᓝᓖᓕᒋᒉᒧ"));
			builder.Append(StringDecoder.Decode("ᒥᓑᓎᓊᓍᒧᒥᓝᓒᓝᓕᓎᒧᒥᒘᓝᓒᓝᓕᓎᒧᒥᒘᓑᓎᓊᓍᒧᒥᓋᓘᓍᓢᒉᓘᓗᓕᓘᓊᓍᒦᒋᓕᓘᓊᓍᓋᓘᓍᓢᒑᒒᒋᒧ"));
			// The fragment is inserted as is, with no encoding, so it must already be valid
			// markup.
			builder.Append(fs);
			builder.Append(StringDecoder.Decode("ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧ"));
			builder.Append(StringDecoder.Decode("ᓏᓞᓗᓌᓝᓒᓘᓗᒉᓕᓘᓊᓍᓋᓘᓍᓢᒑᒒᓤᓒᓏᒉᒑᒉᓝᓑᓒᓜᒗᓏᓛᓊᓖᓎᒮᓕᓎᓖᓎᓗᓝᒉᒒᓤᒉᓝᓑᓒᓜᒗᓏᓛᓊᓖᓎᒮᓕᓎᓖᓎᓗᓝᒗᓌᓘᓗᓝᓎᓗᓝᓀᓒᓗᓍᓘᓠᒗᓏᓘᓌᓞᓜᒑᒒᒤᒉᓝᓑᓒᓜᒗᓏᓛᓊᓖᓎᒮᓕᓎᓖᓎᓗᓝᒗᓌᓘᓗᓝᓎᓗᓝᓀᓒᓗᓍᓘᓠᒗᓙᓛᓒᓗᓝᒑᒒᒤᒉᓦᓦ"));
			builder.Append(StringDecoder.Decode("ᒥᒘᓜᓌᓛᓒᓙᓝᒧ"));
			builder.Append(StringDecoder.Decode("ᒥᒘᓋᓘᓍᓢᒧᒥᒘᓑᓝᓖᓕᒧ"));
			return builder.ToString();
		}
		#endregion
		

		#region Command Execution
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Response has object")]
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			if (cmd.ChartUI == null)
			{
				return new CommandResult( false, ChartUI.GetFormattedString(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒬᓑᓊᓛᓝᒷᓘᓝᒲᓗᓒᓝᓒᓊᓕᓒᓣᓎᓍ"), new object[0]) );
			}

            Chart chart = cmd.ChartUI.ChartObj;

            string imageURLasSrc;
            using (MemoryStream mstream = new MemoryStream())
            {
                // The chart is rendered into the stream in its default format. GetImageUrl turns
                // that stream into an image URL, and ResolveUrl makes the URL usable by the
                // client.
                chart.Save(mstream);
                imageURLasSrc = chart.ResolveUrl(ChartHttpHandler.GetImageUrl(chart, mstream, chart.ImageType, string.Empty));
            }

            // Chart image.
            System.Web.UI.HtmlControls.HtmlImage imgWeb = new System.Web.UI.HtmlControls.HtmlImage();
            imgWeb.Alt = "";
            // Width and Height are cast to int, which truncates, so a width of 300.7 becomes 300.
            imgWeb.Width = (int)chart.Width.Value;
            imgWeb.Height = (int)chart.Height.Value;
            imgWeb.Src = imageURLasSrc;

            // Render the image tag
            string imageHtml = string.Empty;
            using (StringHtmlWriter htmlWriter = new StringHtmlWriter())
            {
                // The image tag is rendered to a string so it can be placed inside the page built
                // by LoadProperty.
                imgWeb.RenderControl(htmlWriter);
                imageHtml = htmlWriter.ToString();
            }

            // Without an HTTP context nothing is written and the plain result is still returned.
            HttpContext httpContext = HttpContext.Current;
            if (httpContext != null)
            {
                httpContext.Response.Clear();
                httpContext.Response.Write(LoadProperty(imageHtml));
                // Response.End stops further page processing, so the response holds only the print
                // page.
                httpContext.Response.End();
            }

            return new CommandResult();
		}
		#endregion
    }
	internal class CommandPrintPreview : CommandPrint
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		internal CommandPrintPreview() : base(ChartCommandType.PrintPreview)
		{
		}

		/// <summary>
		/// Preview reuses the print logic but passes a fixed decoded parameter string in place of
		/// the caller's parameters.
		/// </summary>
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			return base.Execute(cmd, selectedObject, StringDecoder.Decode("ᓙᓛᓎᓟᓒᓎᓠᒦᓢᓎᓜ"));
		}
	}

	/// <summary>
	/// Toggle chart 3D.
	/// </summary>
	internal class CommandToggle3D : CommandExecutor
	{
		#region Constructor

		internal CommandToggle3D(ChartCommandType type)
			: base(type)
		{
		}

		#endregion

		#region Command Interface

		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			// Toggle3DGroup lists the three leaf toggles. The leaf types return the base list.
			if (this.type == ChartCommandType.Toggle3DGroup)
			{
				return new ChartCommandType[] { 
					ChartCommandType.Toggle3D,
					ChartCommandType.Toggle3DClustered,
					ChartCommandType.Toggle3DRightAngle };
			}

			return base.GetSubCommandTypes();
		}

		protected internal override CommandInterfaceType GetCommandIType()
		{
			ChartCommandType type = this.Type;

			// Toggle 3D group
			if (type == ChartCommandType.Toggle3DGroup)
			{
				// The group is Mixed rather than Container, and Execute treats the group type like
				// Toggle3D, so the group also flips 3D itself.
				return CommandInterfaceType.Mixed;
			}

			return base.GetCommandIType();
		}

		#endregion
		#region Command Execution
		internal override bool IsSupportState()
		{
			return true;
		}

		internal override bool GetEnableState(Command cmd, object context, string parameters)
		{
			// With no context and no parameters, enablement is judged from the first chart area
			// only.
			if ((context == null) && (parameters == string.Empty))
			{
				Chart chart = cmd.ChartUI.ChartObj;
				// Get current command.			
				ChartCommandType command = this.type;
				switch (command)
				{
					case ChartCommandType.Toggle3DGroup:
						return true;
					case ChartCommandType.Toggle3D:
						// Clustered and right-angle are enabled only when the first area already
						// has 3D on, since both options only change a 3D view.
						return (chart.ChartAreas.Count > 0);
					case ChartCommandType.Toggle3DClustered:
						return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.Enable3D);
					case ChartCommandType.Toggle3DRightAngle:
						return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.Enable3D);
					default:
						return true;
				}
			}
			else
			{
				// With a context, enablement covers every selected area. The clustered and
				// right-angle options need at least one selected area, and every selected area
				// must have 3D on: with two areas selected and one of them 3D, the result is
				// false.
				ArrayList selectedAreas = this.CreateMergeContext(cmd, context, parameters, ContextElementType.ChartArea);
				// Get current command.
				ChartCommandType command = this.type;
				bool flag;
				Chart chart = cmd.ChartUI.ChartObj;

				flag = (selectedAreas.Count > 0);
				switch (command)
				{
					case ChartCommandType.Toggle3DGroup:
						return true;
					case ChartCommandType.Toggle3D:
						return flag;
					case ChartCommandType.Toggle3DClustered:
						foreach (ObjectInfo selectedArea in selectedAreas)
						{
							flag = flag && selectedArea.HitChartArea.Area3DStyle.Enable3D;
						}
						return flag;
					case ChartCommandType.Toggle3DRightAngle:
						foreach (ObjectInfo selectedArea in selectedAreas)
						{
							flag = flag && selectedArea.HitChartArea.Area3DStyle.Enable3D;
						}
						return flag;

				}
				// Types not named in the switch are enabled whenever at least one chart area is
				// selected.
				return (selectedAreas.Count > 0);
			}
		}

		// Returns true if the command is checked.
		internal override bool GetToggleState(Command cmd, object context, string parameters)
		{
			// With no context and no parameters, the checked state reflects the first chart area's
			// flag. It is false when there are no areas, and the group is never shown checked.
			if ((context == null) && (parameters == string.Empty))
			{
				Chart chart = cmd.ChartUI.ChartObj;
				// Get current command.			
				ChartCommandType command = this.type;
				switch (command)
				{
					case ChartCommandType.Toggle3DGroup:
						return false;
					case ChartCommandType.Toggle3D:
						return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.Enable3D);
					case ChartCommandType.Toggle3DClustered:
						return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.Clustered);
					case ChartCommandType.Toggle3DRightAngle:
						return (chart.ChartAreas.Count > 0 && chart.ChartAreas[0].Area3DStyle.RightAngleAxes);
					default:
						return true;
				}
			}
			else
			{
				ArrayList selectedAreas = this.CreateMergeContext(cmd, context, parameters, ContextElementType.ChartArea);
				Chart chart = cmd.ChartUI.ChartObj;
				// Get current command.
				ChartCommandType command = this.type;


				// b starts as true and is ANDed with each selected area's flag. It stays true only
				// if every area has the flag set, so an empty selection reports checked.
				bool b = true;
				switch (command)
				{
					case ChartCommandType.Toggle3DGroup:
						return false;
					case ChartCommandType.Toggle3D:
						foreach (ObjectInfo selectedArea in selectedAreas)
						{
							b = b && selectedArea.HitChartArea.Area3DStyle.Enable3D;
						}
						return b;
					case ChartCommandType.Toggle3DClustered:

						foreach (ObjectInfo selectedArea in selectedAreas)
						{
							b = b && selectedArea.HitChartArea.Area3DStyle.Clustered;
						}
						return b;
					case ChartCommandType.Toggle3DRightAngle:

						foreach (ObjectInfo selectedArea in selectedAreas)
						{
							b = b && selectedArea.HitChartArea.Area3DStyle.RightAngleAxes;
						}
						return b;

				}
				return b;
				
			}
		}

		// Executes the command.
		internal override CommandResult Execute(Command cmd, object selectedObject, string parameters)
		{
			// Selected chart areas are the targets. When none are selected, GetChartElements
			// supplies the chart's areas instead.
			ArrayList selectedAreas = this.CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.ChartArea);

			if (selectedAreas.Count == 0)
			{
				selectedAreas = GetChartElements(
					cmd,
					ContextElementType.ChartArea, false);
			}

			foreach (ObjectInfo chartAreaContext in selectedAreas)
			{
				ChartArea chartArea = chartAreaContext.HitChartArea;

				// Entries without a hit chart area are skipped.
				if (chartArea != null)
				{
					// Get current command.
					ChartCommandType command = this.type;
					switch (command)
					{
						// Each area's flag is flipped on its own, not set to one common value, so
						// in a mixed selection an area that was on turns off and one that was off
						// turns on.
						case ChartCommandType.Toggle3DGroup:
						case ChartCommandType.Toggle3D:
							chartArea.Area3DStyle.Enable3D = !chartArea.Area3DStyle.Enable3D;
							break;
						case ChartCommandType.Toggle3DClustered:
							chartArea.Area3DStyle.Clustered = !chartArea.Area3DStyle.Clustered;
							break;
						case ChartCommandType.Toggle3DRightAngle:
							chartArea.Area3DStyle.RightAngleAxes = !chartArea.Area3DStyle.RightAngleAxes;
							break;

					}

				}
			}
			// When called with empty parameters, ChartThemes.LoadAppearance is applied to the
			// chart again after the flags change.
			if (String.Empty == parameters)
			{
				ChartThemes.LoadAppearance(cmd.ChartUI.ChartObj);

			}
			return new CommandResult();
		}
		#endregion
	}
}
