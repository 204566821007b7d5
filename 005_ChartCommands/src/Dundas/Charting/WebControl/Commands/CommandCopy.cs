/*
 * Defines a client-side copy command and a paste command that always reports itself disabled. Copy
 * is enabled only when the current HTTP request comes from a browser reported as "IE". Execute
 * saves the chart to an in-memory image and gets a handler URL for it. It then queues a script
 * that passes an img tag with that URL to ChartToolbar.copyClpBoard on the client. It also
 * resolves a context series from the merged selection or the chart's first series.
 */
using System;
using ChartCommands;
using System.Text;
using System.Web;
using System.Collections;
using System.IO;
using Dundas.Charting.WebControl.Utilities;

namespace Dundas.Charting.WebControl.Commands
{
	#region Copy to clipboard command
	// copy to clipboard command
	internal class CommandCopy : CommandExecutor , ClientOnlyCommand
	{
		internal CommandCopy() : base(ChartCommandType.Copy)
		{ }

		internal override bool IsSupportState()
		{
			return true;
		}
		internal override bool GetEnableState(Command cmd, object context, String parameters)
		{
			// Validate that the command is supported
			HttpContext context2 = HttpContext.Current;
			// Without an HTTP context, such as outside a web request, copy is disabled.
			if(context2 != null)
				return (context2.Request.Browser.Browser == "IE");
			return false;
		}

		private void CopyImage(Chart chart)
		{
			using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				chart.Save(ms);
				// The saved chart bytes and the chart's ImageType produce the URL that the img tag
				// loads.
				string handlerUrl = ChartHttpHandler.GetChartImageUrl(chart, ms, chart.ImageType, String.Empty);
				chart.CallbackManager.AddCallbackOutput("javascript", "ChartToolbar.copyClpBoard('<img src=\"" + handlerUrl + "\" />');");
			}
		}

		/// <summary>
		/// Builds one CSV line per point of the hit series: the formatted X value, a comma, then
		/// the formatted Y values separated by commas. It returns false with no output when the
		/// context has no hit series.
		/// </summary>
		private bool CopyCSV(Chart chart, ObjectInfo context) 
		{
			Series series = context.HitSeries;
			if(series!=null) 
            {
				StringBuilder sb = new StringBuilder();
				string value = String.Empty;
                foreach (DataPoint dataPoint in series.Points)
				{
					value = ValueConverter.FormatValue(dataPoint.series.chart, dataPoint, dataPoint.XValue, String.Empty, dataPoint.series.XValueType, ChartElementType.DataPoint);
					sb.AppendFormat("{0},",value);
					for(int i=0;i<dataPoint.YValues.Length;i++)
					{
						value = ValueConverter.FormatValue(dataPoint.series.chart, dataPoint, dataPoint.YValues[i], String.Empty, dataPoint.series.YValueType, ChartElementType.DataPoint);
						sb.AppendFormat("{0}",value);
						if(i<dataPoint.YValues.Length-1)
							sb.Append(",");
					}
					sb.Append(Environment.NewLine);
				}
				// Line breaks and tabs become escaped sequences so the text stays inside one
				// single-quoted script string.
				string csv=sb.ToString().Replace("'","'")
					.Replace("\n","\\n").Replace("\r","\\r").Replace("\t","\\t");
				chart.CallbackManager.AddCallbackOutput("javascript","ChartToolbar.copyClpBoard('<pre>" + csv + " </pre>');");
				return true;
			}
			return false;
		}

		internal override CommandResult Execute(Command cmd, object selectedObject, String parameters)
		{
			// Without an initialized ChartUI there is no chart to copy, so a failed result with a
			// localized message is returned.
			if(cmd.ChartUI == null)
				return new CommandResult(false, ChartUI.GetFormattedString("CommandChartNotInitialized"));

			Chart chart = cmd.ChartUI.ChartObj;

			// copy the chart
			CopyImage(chart);

			// determine the current context
			ObjectInfo context = null;
			// A series from the merged context comes first; otherwise the chart's first series is
			// used, and a chart with no series leaves context null.
			ArrayList list = CreateMergeContext(cmd, selectedObject, parameters, ContextElementType.Series);
			if(list.Count > 0)
				context = (ObjectInfo)list[0];
			else if(chart.Series.Count > 0)
				context = ObjectInfo.Get(chart.Series[0], chart);
			else
				context = null;
			return new CommandResult();
		}
	}
	#endregion

	#region Paste from clipboard command (not supported)
	// paste from clipboard command
	internal class CommandPaste : CommandExecutor
	{
		internal CommandPaste() : base(ChartCommandType.Paste)
		{ }

		internal override bool IsSupportState()
		{
			return true;
		}
		internal override bool GetEnableState(Command cmd, object context, String parameters)
		{
			return false;
		}
	}
	#endregion
}
