// The compiled markup of the property dialog (ASP.PropertyPages) and its tabs: each builds its controls
// from ~/PropertyPages/<Name>.ascx of the example site through AscxMarkup when the framework
// initializes it (InitializeAsUserControl, or DeployControls for a tab); so do the colour and font
// selector dialogs.
namespace Dundas.Charting.WebControl.Ajax.ASP
{
	/// <summary>
	/// The dialog's container control; the tab classes below follow the same pattern, differing
	/// only in their base class and .ascx name.
	/// </summary>
	internal class PropertyPages : PropertyPagesClassControl
	{
		/// <summary>
		/// Set by Build itself before it reads the file, so a later FrameworkInitialize on the same
		/// instance does nothing, even if the first read failed.
		/// </summary>
		bool built;
		/// <summary>
		/// The base runs first, then the tree is built from the markup and every Control-typed
		/// field declared on this class or its bases down to UserControl is bound to the control
		/// with the same ID. The name must match the .ascx file name, or the file read throws.
		/// Build maps the path through HttpContext.Current, so this needs a current request.
		/// </summary>
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPages"); }
	}

	internal class PropertyPagesChart : PropertyPagesChartClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesChart"); }
	}

	internal class PropertyPagesLegend : PropertyPagesLegendClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesLegend"); }
	}

	internal class PropertyPages3D : PropertyPages3DClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPages3D"); }
	}

	internal class PropertyPagesLabel : PropertyPagesLabelClassControl
	{
		bool built;
		/// <summary>
		/// Binds the fields of PropertyPagesLabelClass, such as ShowLabels and the LP_ radio
		/// buttons, when their IDs appear in PropertyPagesLabel.ascx.
		/// </summary>
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesLabel"); }
	}

	internal class PropertyPagesAppearance : PropertyPagesAppearanceClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesAppearance"); }
	}

	internal class PropertyPagesAxis : PropertyPagesAxisClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesAxis"); }
	}

	internal class PropertyPagesErrorBar : PropertyPagesErrorBarClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesErrorBar"); }
	}

	internal class PropertyPagesFormulas : PropertyPagesFormulasClassControl
	{
		bool built;
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "PropertyPagesFormulas"); }
	}
}

namespace Dundas.Charting.WebControl.Ajax.ASP
{
	/// <summary>The colour selector dialog, from ~/PropertyPages/ColorSelectorDlg.ascx.</summary>
	internal class ColorSelectorDlg : ChartCommands.ColorPickerControl
	{
		bool built;
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
		/// <summary>
		/// Same pattern as the tabs: built once per instance, with fields bound by ID from
		/// ColorSelectorDlg.ascx.
		/// </summary>
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "ColorSelectorDlg"); }
	}

	/// <summary>The font selector dialog, from ~/PropertyPages/FontSelectDlg.ascx.</summary>
	internal class FontSelectDlg : ChartCommands.IFontDialogSettings
	{
		bool built;
		internal SourceCode.Ajax.LocalizationManager Resources { get; set; }
		/// <summary>
		/// Same pattern, with the tree built from FontSelectDlg.ascx.
		/// </summary>
		protected override void FrameworkInitialize() { base.FrameworkInitialize(); AscxMarkup.Build(this, ref built, "FontSelectDlg"); }
	}
}
