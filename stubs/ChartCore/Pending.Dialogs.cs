// Stand-in for the compiled markup of the chart's dialogs (the ASP.PropertyPages, ASP.ColorSelectorDlg
// and ASP.FontSelectDlg user controls) until the property
// dialog issue brings them in: the toolbar, the callback manager and the localization
// manager name them. Each is an empty user control that renders nothing.
using System;
using System.Collections;
using System.Drawing;

namespace Dundas.Charting.WebControl.Ajax
{
}

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>Stands in for the property dialog's code-behind (Ajax/PropertyPages.cs, out of the build until the property dialog issue).</summary>
	internal class PropertyPagesClass : System.Web.UI.UserControl
	{
	}
}

namespace ChartCommands
{
	/// <summary>Stands in for the property tabs' base (TitlePage.ascx.cs, out of the build until the property dialog issue).</summary>
	internal class PropertyPageBase2 : System.Web.UI.UserControl
	{
	}
}

namespace Dundas.Charting.WebControl.Ajax.ASP
{
	internal class PropertyPages : PropertyPagesClass
	{
		internal string Text { get { return "Properties"; } }
		internal bool RightToLeft { get; set; }
		internal void SetContext(Chart chart, object selectedObject, string parameters) { }
		internal void ApplyChart() { }
		internal void RegisterCloseScript() { }
	}

	internal class ColorSelectorDlg : ChartCommands.ColorPickerControl
	{
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
	}

	internal class FontSelectDlg : ChartCommands.IFontDialogSettings
	{
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
	}
}
