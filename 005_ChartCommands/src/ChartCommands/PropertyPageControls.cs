/*
 * Declares, as protected fields, the labels, radio button, tables, numeric editors, legend check
 * box, text box and panel that MovingAveragePropertyPage, which derives from this class, reads and
 * fills when it renders and applies a moving-average indicator.
 */
namespace ChartCommands
{
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Dundas.Charting.WebControl.Ajax;
    using Dundas.Charting.WebControl;

	internal class PropertyPageControls : PropertyPageBase2
	{
		protected Label AutoLabel;
		protected HtmlInputRadioButton AutoRadioButton;
		protected Label TypeLabel;
		protected HtmlTable CommandTable;
		protected HtmlTable ParameterTable;
		protected Label PeriodLabel;
		protected Label OffsetLabel;
		protected DundasNumericEditor PeriodEditor;
		protected Label FactorLabel;
		protected DundasNumericEditor FactorEditor;
		protected Label MultiplierLabel;
		protected DundasNumericEditor MultiplierEditor;
		protected Label DeviationLabel;
		protected DundasNumericEditor DeviationEditor;
		protected HtmlTable EditorTable;
		protected Label LegendLabel;
		protected CheckBox LegendCheckBox;
		protected TextBox LegendTextBox;
		protected HtmlTable LegendTable;        
		protected Panel ContentPanel;
    }
}
