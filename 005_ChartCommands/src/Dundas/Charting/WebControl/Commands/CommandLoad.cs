/*
 * Implements load, reset and save commands that move chart settings between the chart and a file.
 * CommandLoad handles LoadAppearance, LoadAll and ResetAppearance, and acts as a container of
 * those items when its type is LoadGroup. CommandSave writes the chart as an image or as
 * serialized XML into the HTTP response as a download, and contains the three save items when its
 * type is SaveGroup. Loading, resetting and serialized saving each store the serializer's
 * SerializableContent and NonSerializableContent, change them for the operation and assign them
 * back afterwards. Loading without a file name sends the client a popup iframe that calls the
 * command back with a file parameter.
 */
using System;
using System.Web;
using System.Drawing;
using System.Collections.Specialized;
using System.IO;
using Dundas.Charting.WebControl.Ajax;

namespace Dundas.Charting.WebControl.Commands
{
	#region Load and reset command
	// reset command and load command
	internal class CommandLoad : CommandExecutor
	{
		/// <summary>
		/// Assigned to NonSerializableContent during a load; it lists chart size, UI, toolbar,
		/// context menu and command properties.
		/// </summary>
		private const string nonSerialContent = "Chart.Width, Chart.Height, Chart.Size, Chart.UI, ChartUI.*, ToolbarAttributes.*, ContextMenuAttributes.*, Command.*, CommandUIItem.*";
		internal CommandLoad(ChartCommandType type) : base(type)
		{
			// Rejects any type whose name starts with neither "Load" nor "Reset"; passing SaveAll,
			// for example, throws ArgumentException with a localized message.
			CheckCommandType(type);
		}

		protected internal override CommandInterfaceType GetCommandIType()
		{
			if(Type == ChartCommandType.LoadGroup)
				return CommandInterfaceType.Container;
			return base.GetCommandIType();
		}
		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			if(Type == ChartCommandType.LoadGroup)
			{
				// LoadGroup expands to the two load items, a separator and the reset item; other
				// types use the base list.
				return new ChartCommandType[] 
					{ ChartCommandType.LoadAppearance, ChartCommandType.LoadAll, 
					ChartCommandType.Separator, ChartCommandType.ResetAppearance};
			}
			return base.GetSubCommandTypes();
		}


		bool CheckCommandType(ChartCommandType type)
		{
			if(!type.ToString().StartsWith("Load") && !type.ToString().StartsWith("Reset"))
				throw new ArgumentException(ChartUI.FormatString("CommandTypeMessedUp", type.ToString(), typeof(CommandLoad).ToString()));
			return true;
		}

		internal override CommandResult Execute(Command cmd, object selectedObject, String parameters)
		{
			if(cmd.ChartUI == null)
				return new CommandResult(false, ChartUI.FormatString("CommandChartNotInitialized"));

			Chart chart = cmd.ChartUI.ChartControl;

			ChartCommandType type = Type;

			string fileName = String.Empty;
			// The optional file parameter names a stored file; without it fileName stays empty and
			// ChartLoad shows the popup instead.
			StringDictionary dic = ParseParams(parameters);
			if(dic.ContainsKey("file"))
				fileName = dic["file"];
			try
			{
				// Types not listed here, such as LoadGroup, do nothing and still report success.
				switch(type)
				{
					case ChartCommandType.LoadAppearance: 
						ChartLoad(chart, true, fileName, cmd);
						break;
					case ChartCommandType.LoadAll: 
						ChartLoad(chart, false, fileName, cmd);
						break;
					case ChartCommandType.ResetAppearance: 
						ChartReset(chart, true);
						break;
				}
			}
			catch(Exception ex)
			{
				// Any error from retrieving, loading or resetting becomes a failed result carrying
				// the exception message instead of propagating.
				return new CommandResult(false, ex.Message);
			}

			return new CommandResult();
		}


		internal override bool IsSupportState()
		{
			return true;
		}
		internal override bool GetEnableState(Command cmd, object context, String parameters)
		{
			// Both loading paths go through the chart HTTP handler, so the command is enabled only
			// when it is installed.
			return ChartHttpHandler.IsInstalled();
		}

		private void ChartLoad(Chart chart, bool appearanceOnly, string fileName, Command cmd)
		{
			// This can only be used in postback mode.
			if(fileName!=String.Empty)
			{
				byte[] arr = null;
				// Retrieve fills arr with the stored bytes; when arr comes back null, nothing is
				// loaded and no error is reported.
				ChartHttpHandler.Settings.CreateHandler().Retrieve(ChartHttpHandler.Settings, fileName, out arr);
				if(arr!=null)
				{
					using (System.IO.MemoryStream ms = new System.IO.MemoryStream(arr))
					{
						ChartLoadFromSream(chart, appearanceOnly, ms);
					}
				}
			}
			else
			{
				// The callback stub carries the parameter template "file=$(file)", so the popup
				// page can run this command again with a file name.
				string stream = chart.CallbackManager.GetCallbackEventReferenceInt("cmd",
					AjaxUtils.CreateCommandStub(cmd.Name, "file=$(file)", false, Point.Empty));
				string url = "<iframe  src=\"" + ChartHttpHandler.GetHandlerUrl() + 
					"cmds=" + stream + "\" width=\"360px\" height=\"86px\" frameborder=\"0\" marginheight=\"0\" marginwidth=\"0\" scrolling=\"no\" style=\"background-color: White;width:360px;height:86px;\"></iframe>";
				// The iframe HTML is queued under a key made of "ds_popup@" and the command's
				// text.
				chart.CallbackManager.AddCallbackOutput("ds_popup@" + cmd.Text, url);
			}
		}
		private void ChartLoadFromSream(Chart chart, bool appearanceOnly, System.IO.Stream stream)
		{
			// Save content
			string cont = chart.Serializer.SerializableContent;
			string incont = chart.Serializer.NonSerializableContent;
			
			// Appearance-only loads use appearance content in template mode; full loads use all
			// content.
			chart.Serializer.Content = appearanceOnly ? SerializationContent.Appearance : 
				SerializationContent.All;
			chart.Serializer.TemplateMode = appearanceOnly;
			chart.Serializer.NonSerializableContent = nonSerialContent;
			// When no serializable content is set, "*.*" is used for this load; the saved
			// original, even an empty one, is assigned back afterwards.
			if(chart.Serializer.SerializableContent.Length == 0)
				chart.Serializer.SerializableContent = "*.*";
			chart.Serializer.IgnoreUnknownXmlAttributes = true;
			chart.Serializer.Load(stream);
			// Restore values
			chart.Serializer.SerializableContent = cont;
			chart.Serializer.NonSerializableContent = incont;
		}
		private void ChartReset(Chart chart, bool appearanceOnly)
		{
			// Save content
			string cont = chart.Serializer.SerializableContent;
			string incont = chart.Serializer.NonSerializableContent;
			
			chart.Serializer.Content = appearanceOnly ? SerializationContent.Appearance : 
				SerializationContent.Default;
			chart.Serializer.NonSerializableContent = "*.*";
			if(chart.Serializer.SerializableContent.Length == 0)
				chart.Serializer.SerializableContent = "*.*";
			chart.Serializer.Reset();

			// A full reset that leaves no series adds a chart area, series and legend named
			// "Default". Execute calls this method only with appearanceOnly set to true.
			if(!appearanceOnly && chart.Series.Count==0)
			{
				chart.ChartAreas.Add("Default");
				chart.Series.Add("Default");
				chart.Legends.Add("Default");
			}

			// Restore values
			chart.Serializer.SerializableContent = cont;
			chart.Serializer.NonSerializableContent = incont;
		}

	}
	#endregion

	#region Save command
	// save command
	internal class CommandSave : CommandExecutor, ICommandChartReadOnly, ICommandUsePostBack
	{
		internal CommandSave(ChartCommandType type) : base(type)
        { }
		protected internal override CommandInterfaceType GetCommandIType()
		{
			if(Type == ChartCommandType.SaveGroup)
				return CommandInterfaceType.Container;
			return base.GetCommandIType();
		}
		protected internal override ChartCommandType[] GetSubCommandTypes()
		{
			if(Type == ChartCommandType.SaveGroup)
			{
				return new ChartCommandType[] 
					{ ChartCommandType.SaveImage, ChartCommandType.SaveAppearance, 
					ChartCommandType.SaveAll };
			}
			return base.GetSubCommandTypes();
		}

		private void SaveChart(Chart chart, string imageExt, System.IO.MemoryStream memStream)
		{
			// The lower-case extension picks the image format; an unlisted extension such as "xyz"
			// keeps the Png default.
			if(type == ChartCommandType.SaveImage)
			{
				ChartImageFormat format = ChartImageFormat.Png;
				if("jpg,jpeg".IndexOf(imageExt)!=-1)
					format = ChartImageFormat.Jpeg;
				else if("bmp"==imageExt)
					format = ChartImageFormat.Bmp;
				else if("tif"==imageExt)
					format = ChartImageFormat.Tiff;
				else if("gif"==imageExt)
					format = ChartImageFormat.Gif;
				else if("svg"==imageExt)
					format = ChartImageFormat.Svg;
				else if("png"==imageExt)
					format = ChartImageFormat.Png;
                else if ("emf" == imageExt)
                    format = ChartImageFormat.EmfPlus;

				chart.Save(memStream, format);
			}
			else
			{
				// Save used properties
				string cont = chart.Serializer.SerializableContent;
				string incont = chart.Serializer.NonSerializableContent;

				// SaveAll serializes all content; other types serialize appearance content in
				// template mode.
				if(type == ChartCommandType.SaveAll)
					chart.Serializer.Content = SerializationContent.All;
				else
				{
					chart.Serializer.Content = SerializationContent.Appearance;
					chart.Serializer.TemplateMode = true;
				}

				chart.Serializer.NonSerializableContent = "";
				if(chart.Serializer.SerializableContent.Length == 0)
					chart.Serializer.SerializableContent = "*.*";
				chart.Serializer.Save(memStream);
				// Restore values
				chart.Serializer.SerializableContent = cont;
				chart.Serializer.NonSerializableContent = incont;
			}
		}

		internal override bool IsSupportState()
		{
			return true;
		}

		internal override bool GetEnableState(Command cmd, object context, String parameters)
		{
			// Execute writes the file to the current response, so the command is enabled whenever
			// an HTTP context exists.
			return HttpContext.Current != null;
		}

		internal override CommandResult Execute(Command cmd, object selectedObject, String parameters)
		{
			HttpContext context = HttpContext.Current;
			if(cmd.ChartUI == null)
				return new CommandResult(false, ChartUI.FormatString("CommandChartNotInitialized"));

			if(context == null)
				return new CommandResult(false, ChartUI.FormatString("CommandIncorrectContext"));

			Chart chart = cmd.ChartUI.ChartControl;

			// Default download names are used unless a file parameter replaces them; the
			// parameter's extension then picks the image format.
			string fileExt = (type == ChartCommandType.SaveImage) ? 
				"chart.png" : "Template1.xml";

			StringDictionary dic = ParseParams(parameters);
			if(dic.ContainsKey("file"))
				fileExt = dic["file"];
			
			using(System.IO.MemoryStream memStream = new System.IO.MemoryStream())
			{
				// Example: "Chart.JPG" yields "jpg", which SaveChart maps to Jpeg.
				string ext = System.IO.Path.GetExtension(fileExt).ToLower().Replace(".", "");
				SaveChart(chart, ext, memStream);

				// The response is cleared, filled with the file bytes under an attachment header
				// and a MIME type looked up from the file name, and then ended.
				context.Response.Clear();
				context.Response.AppendHeader("content-disposition", "attachment; filename=" + fileExt);
				context.Response.ContentType = ChartHttpHandler.GetMime(fileExt);
				context.Response.BinaryWrite(memStream.ToArray());
				context.Response.End();
			}
			return new CommandResult();
		}

	}
	#endregion
}
