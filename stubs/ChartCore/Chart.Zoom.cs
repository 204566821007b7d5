// Stand-in for the chart engine's AJAX zoom and scroll of the chart control: with AJAXZoomEnabled on,
// each chart area gets its zoom back from the zoom engine's saved state before it is drawn (through
// the area zoom helper AreaZoomHelper and its axis zoom states), the plain drawing shows the range in view,
// and a zoomed axis gets its scroll bar (ScrollBarControl) below or beside the plot, with the client
// glue that sends the scroll, zoom and zoom reset callbacks of the chart.
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ChartCommands;

namespace Dundas.Charting.WebControl
{
	public partial class Chart
	{
		internal bool legacyZoomRender;
		public int ChartScrollTimeout = 500;
		bool zoomStatesLoaded, layingOut;

		internal string GetUniqueAreaName(ChartArea area) { return area.Name; }
		internal bool NeedsAjaxScriptManager() { return false; }
		internal ZoomPanelHost GetAjaxDefinitionID() { return new ZoomPanelHost(this); }
		internal Bitmap RenderArea(ChartArea area) { return (Bitmap)DrawImage(); }
		internal void ClipMapAreas(MapAreasCollection mapAreas) { }
		internal void AddCallbackOutput(string param, string content) { CallbackManager.AddCallbackOutput(param, content); }
		internal string SessionKey { get { return CallbackManager.SessionKey; } }
		internal void ExtendHeight(Unit height) { CallbackManager.ChartControl.Height = new Unit(CallbackManager.ChartControl.Height.Value + height.Value); }
		internal void ExtendWidth(Unit width) { CallbackManager.ChartControl.Width = new Unit(CallbackManager.ChartControl.Width.Value + width.Value); }

		/// <summary>The plot of an area in pixels, as the last drawing laid it out (drawn once for it if needed).</summary>
		internal Rectangle GetPlotRectangle(ChartArea area)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (var region in regions)
					if (region.Value == area)
						return region.Key;
				if (layingOut)
					break;
				layingOut = true;
				try { DrawImage().Dispose(); }
				finally { layingOut = false; }
			}
			return Rectangle.Empty;
		}

		/// <summary>The axes' ranges of an area: its points by index along X, its values along Y.</summary>
		internal void CalculateAxes(ChartArea area)
		{
			BindElements();
			int points = 0;
			double min = 0, max = 0;
			foreach (Series series in area.GetSeriesList())
			{
				points = Math.Max(points, series.Points.Count);
				foreach (DataPoint point in series.Points)
					foreach (double value in point.YValues)
					{
						min = Math.Min(min, value);
						max = Math.Max(max, value);
					}
			}
			area.AxisX.CalculateRange(1, Math.Max(1, points));
			area.AxisY.CalculateRange(min, max);
		}

		/// <summary>Gives each area its saved zoom back, once a request, before it is drawn.</summary>
		internal void LoadZoomStates()
		{
			if (!AJAXZoomEnabled || zoomStatesLoaded)
				return;
			zoomStatesLoaded = true;
			foreach (ChartArea area in ChartAreas)
			{
				CalculateAxes(area);
				using (var zoom = new AreaZoomHelper(area, CallbackManager.Regions))
					zoom.RestoreZoomState();
			}
		}

		/// <summary>The range of an axis in view, for the drawing.</summary>
		internal static void GetRangeInView(Axis axis, double from, double to, out double viewFrom, out double viewTo)
		{
			viewFrom = axis.View.IsZoomed ? axis.View.Position : from;
			viewTo = axis.View.IsZoomed ? axis.View.Position + axis.View.Size : to;
		}

		/// <summary>Adds the scroll bars of the zoomed axes, and the client glue of the zoom callbacks, beside the chart image.</summary>
		internal void AddZoomPanels()
		{
			if (!AJAXZoomEnabled || Page == null)
				return;
			foreach (ChartArea area in ChartAreas)
				using (var zoom = new AreaZoomHelper(area, CallbackManager.Regions))
				{
					zoom.RestoreZoomState();
					var panel = new Panel();
					panel.ID = zoom.GetClientIdForArea(area) + "Zoom";
					if (area.AxisX.View.IsZoomed || area.AxisY.View.IsZoomed)
					{
						zoom.PrepareLayout();
						zoom.AddScrollBarControls(panel);
						zoom.SaveZoomState();
					}
					string script = GetZoomScript(area, panel);
					if (Page.IsCallback)
					{
						// A callback sends the panel in place of the page's one, then its script.
						CallbackManager.UpdateClientControl(panel);
						CallbackManager.ExecuteClientScript(script);
					}
					else
					{
						panel.Controls.Add(new LiteralControl("<script type=\"text/javascript\">" + script + "</script>"));
						GetAjaxDefinitionID().AddController(panel);
					}
				}
		}

		/// <summary>Client functions of an area: zoom a pixel range, reset an axis, scroll a step; the scroll bars' buttons and thumbs call them.</summary>
		string GetZoomScript(ChartArea area, Panel panel)
		{
			string id = ClientID + "_" + area.Name;
			string zoom = CallbackManager.GetCallbackMethodReference(ChartCallbackManager.CommandPrefix + "zoom",
				"area=" + area.Name + "&sel-start-px-h=FROM&sel-end-px-h=TO&sel-start-px-v=-1&sel-end-px-v=-1");
			string script = "window." + id + "Zoom=function(from,to){" + zoom.Replace("FROM", "'+from+'").Replace("TO", "'+to+'") + "};";
			foreach (Axis axis in new[] { area.AxisX, area.AxisY })
			{
				string scroll = CallbackManager.GetCallbackMethodReference(ChartCallbackManager.CommandPrefix + StringDecoder.Decode("ᓜᓌᓛᓘᓕᓕᓒᓗᓐ"),
					"area=" + area.Name + "&axis=" + axis.Type + "&scroll=STEP");
				string reset = CallbackManager.GetCallbackMethodReference(ChartCallbackManager.CommandPrefix + "resetzoom", "area=" + area.Name + "&axis=" + axis.Type);
				script += "window." + id + "Scroll" + axis.Type + "=function(step){" + scroll.Replace("STEP", "'+step+'") + "};"
					+ "window." + id + "Reset" + axis.Type + "=function(){" + reset + "};";
				foreach (Control control in panel.Controls)
					if (control is ScrollBarControl && control.ID.EndsWith(axis.Type.ToString()))
						script += "(function(b){var e=document.getElementById(b+'_Top');if(e)e.onclick=function(){window." + id + "Scroll" + axis.Type + "(-1);};"
							+ "e=document.getElementById(b+'_Bottom');if(e)e.onclick=function(){window." + id + "Scroll" + axis.Type + "(1);};"
							+ "e=document.getElementById(b+'_Reset');if(e)e.onclick=function(){window." + id + "Reset" + axis.Type + "();};"
							// The thumb starts the scroll bar's drag code (one thumb: no positions to pick from); dropped, it scrolls by the pages it was moved.
							+ "e=document.getElementById(b+'_Tumb');if(e){e.onmousedown=function(v){_AxisScrollBarOptions.moveTo(v,[]);return false;};"
							+ "e.addEventListener('scrollbar',function(v){window." + id + "Scroll" + axis.Type + "(v.detail);});}})('" + control.ClientID + "');";
			}
			return script;
		}
	}

	public partial class ChartHttpHandler
	{
		internal static string RegisterBitmap(Chart chart, System.IO.Stream stream, ChartImageType type, string suffix) { return GetUrl(chart, stream, type, suffix); }
		internal static string GetChartUrl(string resourceName, Chart chart) { return GetUrl(resourceName, chart); }
		internal static string GetJavascriptReference() { return GetHandlerPath(); }
	}

	/// <summary>Where the zoom panels of the chart go: the chart's own panel, rendered with its image.</summary>
	internal class ZoomPanelHost
	{
		readonly Chart chart;
		internal ZoomPanelHost(Chart chart) { this.chart = chart; }
		internal Control GetContainerControl() { return chart.CallbackManager.ChartPanel; }
		internal void AddController(Control control) { GetContainerControl().Controls.Add(control); }
	}
}
