// Stand-in for the zoom request (ZoomEngineState) until the zoom issue brings it in: the callback
// manager names it. (The dialogs' compiled markup is in 005_ChartCommands/Markup.)
using System;
using System.Collections;
using System.Drawing;

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>A zoom or scroll request of the client (the zoom issue brings its fields).</summary>
	internal class ZoomEngineState
	{
	}
}
