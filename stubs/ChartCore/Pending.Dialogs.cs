// Stand-in for the compiled markup of the chart's dialogs (the ASP.PropertyPages, ASP.ColorSelectorDlg
// and ASP.FontSelectDlg user controls) and the zoom request (ZoomEngineState) until the property
// dialog and zoom issues bring them in: the toolbar, the callback manager and the localization
// manager name them. Each is an empty user control that renders nothing.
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

namespace Dundas.Charting.WebControl.Ajax.ASP
{
	internal class ColorSelectorDlg : ChartCommands.ColorPickerControl
	{
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
	}

	internal class FontSelectDlg : ChartCommands.IFontDialogSettings
	{
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
	}
}
