// Stand-in for the chart engine's zoom engine (the callback manager's PropertyBag): it keeps the zoom
// state of each chart area and axis between requests (in the session, under the callback manager's
// session key), holds the request's zoom parameters, and runs the zoom callbacks of the chart's
// client: "zoom" (a pixel range selected along an axis, applied by the axis zoom states of the area
// zoom helper AreaZoomHelper), "resetzoom" (an axis back to its whole range) and the scroll callback,
// which moves the view one page forwards or backwards, never past the first or last page, before the
// callback manager raises the chart's Scroll event.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using ChartCommands;
using Dundas.Charting.WebControl.Ajax;

namespace Dundas.Charting.WebControl
{
	internal partial class PropertyBag
	{
		internal static readonly Color TransparentColor = Color.FromArgb(254, 254, 254);
		readonly IServiceProvider service;
		readonly Hashtable parameters = new Hashtable();
		Hashtable memoryStates;
		internal string ActiveCommand = string.Empty;
		internal AreaZoomHelper AreaBeingZoomed;
		internal bool MakeTransparent, ViewChanged;
		internal readonly Dictionary<int, bool> EdgeFlags = new Dictionary<int, bool>();
		ZoomEngineState state;

		internal Chart GetChart() { return (Chart)service.GetService(typeof(Chart)); }

		/// <summary>A zoom parameter of the request.</summary>
		internal object this[string name] { get { return parameters[name]; } set { parameters[name] = value; } }

		internal bool UseCallbacks() { Chart chart = GetChart(); return chart.Page != null && chart.Page.IsCallback; }
		internal void SetState(ZoomEngineState flag, bool on) { state = on ? state | flag : state & ~flag; }
		internal void LayoutArea(ChartArea area, Size size) { area.ReCalc(); }

		internal string GetStateKey(Chart chart) { return chart.CallbackManager.SessionKey + "Zoom"; }
		internal string GetAreaHashName(ChartArea area) { return GetChart().GetUniqueAreaName(area); }

		/// <summary>The saved zoom states of a chart: its areas' and axes' fields, kept in the session (or here without one).</summary>
		internal Hashtable GetAreaStates(string key)
		{
			HttpContext context = HttpContext.Current;
			if (context == null || context.Session == null)
				return memoryStates ?? (memoryStates = new Hashtable());
			var states = context.Session[key] as Hashtable;
			if (states == null)
				context.Session[key] = states = new Hashtable();
			return states;
		}

		Hashtable States { get { return GetAreaStates(GetStateKey(GetChart())); } }
		static string AxisKey(Axis axis) { return axis.chartArea.Name + "/" + axis.Type; }

		internal object GetAreaField(ChartArea area, ZoomFields field) { return States[area.Name + "/" + field]; }
		internal void SetAreaField(ChartArea area, ZoomFields field, object value) { States[area.Name + "/" + field] = value; }
		internal object GetZoomValue(Axis axis, ZoomFields field) { return States[AxisKey(axis) + "/" + field]; }
		internal void SetZoomValue(Axis axis, ZoomFields field, object value) { States[AxisKey(axis) + "/" + field] = value; }

		/// <summary>Runs a zoom or zoom reset callback; takes the scroll callback's step before the callback manager raises the Scroll event.</summary>
		internal bool TryHandleRegionClick()
		{
			Chart chart = GetChart();
			CommandEventArgs args = chart.CallbackManager.EventArguments;
			string command = args.CommandName;
			string prefix = ChartCallbackManager.CommandPrefix;
			bool zoom = command.Equals(prefix + "zoom", StringComparison.OrdinalIgnoreCase);
			bool reset = command.Equals(prefix + "resetzoom", StringComparison.OrdinalIgnoreCase);
			bool scroll = command.Equals(prefix + StringDecoder.Decode("ᓜᓌᓛᓘᓕᓕᓒᓗᓐ"), StringComparison.OrdinalIgnoreCase);
			if (!chart.AJAXZoomEnabled || !(zoom || reset || scroll))
				return false;
			foreach (string pair in Convert.ToString(args.CommandArgument).Split('&'))
			{
				string[] nameValue = pair.Split('=');
				if (nameValue.Length == 2)
					parameters[nameValue[0]] = nameValue[1];
			}
			ChartArea area = chart.ChartAreas.FindByName((string)parameters["area"]);
			if (area == null)
				return !scroll;
			chart.LoadZoomStates();
			using (var areaZoom = new AreaZoomHelper(area, this))
			{
				areaZoom.RestoreZoomState();
				Axis axis = "Y".Equals(parameters["axis"]) ? area.AxisY : area.AxisX;
				if (zoom)
					foreach (AxisZoomState axisZoom in areaZoom.AxisHandlers)
						axisZoom.ApplyStoredZoom();
				else if (reset)
				{
					axis.View.ZoomReset();
					SetZoomValue(axis, ZoomFields.AxisSaved, false);
				}
				else
				{
					AxisZoomState x = areaZoom.GetAxisHandlerForSection(AxisSection.Horizontal), y = areaZoom.GetAxisHandlerForSection(AxisSection.Vertical);
					int step = Convert.ToInt32(parameters["scroll"]);
					int xPage = x.CurrentPage + (axis == x.Axis ? step : 0), yPage = y.CurrentPage + (axis == y.Axis ? step : 0);
					areaZoom.SetScrollPosition(Math.Max(0, Math.Min(xPage, x.PageCount - 1)), Math.Max(0, Math.Min(yPage, y.PageCount - 1)));
				}
				areaZoom.SaveZoomState();
			}
			return !scroll;
		}
	}
}
