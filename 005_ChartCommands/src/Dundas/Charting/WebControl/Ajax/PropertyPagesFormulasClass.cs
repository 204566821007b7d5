/*
 * Declares the formulas page controls bound by ID from markup; PropertyPagesFormulasClassControl
 * fills and reads them. Period, Polynom, PercentMA and NumberDS edit the formula parameters, and
 * LegendTextAutomatic with LegendText chooses automatic or custom legend text.
 */
namespace Dundas.Charting.WebControl.Ajax
{
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Controls of the formulas property page
    /// </summary>
    internal class PropertyPagesFormulasClass : PropertyPageBase
    {
        protected Label FormulaLabel;
        protected HtmlInputRadioButton FormulaNone;
        protected Label FormulaNoneLabel;
        /// <summary>
        /// Receives one generated row per enabled formula.
        /// </summary>
        protected HtmlTable FormulaTable;
        protected HtmlTable GeneralCont;
        protected Label ParametersCaption;
        protected Label PeriodLabel;
        protected DundasNumericEditor Period;
        protected Label PolynomLabel;
        protected DundasNumericEditor Polynom;
        protected Label PercentMALabel;
        protected DundasNumericEditor PercentMA;
        protected Label NumberDSLabel;
        protected DundasNumericEditor NumberDS;
        protected HtmlTable ParametersCont;
        protected Label LegendTextCaption;
        protected CheckBox LegendTextAutomatic;
        protected TextBox LegendText;
        protected HtmlTable LegendTextCont;
        protected Panel ChartProperties;
    }
}
