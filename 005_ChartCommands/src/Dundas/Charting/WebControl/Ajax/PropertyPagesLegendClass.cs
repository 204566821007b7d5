/*
 * Declares the legend page controls bound by ID from markup and used by
 * PropertyPagesLegendClassControl. LegendEnalbeld and LegendIside are the enabled and
 * inside-docking checkboxes. LegendStyle lists the style names, and ChartProperties is the panel
 * disabled on the client while the legend is off.
 */
namespace Dundas.Charting.WebControl.Ajax
{
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Controls of the legend property page
    /// </summary>
    internal class PropertyPagesLegendClass : PropertyPageBase
    {
        protected Label LeftHeader;
        protected HtmlTableRow Tr1;
        protected Label EnabledLabel;
        protected HtmlInputCheckBox LegendEnalbeld;
        protected Label InsideLabel;
        protected HtmlInputCheckBox LegendIside;
        protected Label StyleLabel;
        protected DropDownList LegendStyle;
        protected HtmlTableCell Td1;
        protected Label RightHeader;
        protected Label PositionLabel;
        /// <summary>
        /// The placement radios are named TP_ followed by docking and alignment. OnPreRender finds
        /// them by that pattern, and ApplyChanges parses the same pattern from the posted value.
        /// </summary>
        protected HtmlInputRadioButton TP_Top_Near;
        protected HtmlInputRadioButton TP_Top_Center;
        protected HtmlInputRadioButton TP_Top_Far;
        protected HtmlInputRadioButton TP_Left_Near;
        protected HtmlInputRadioButton TP_Right_Near;
        protected HtmlTableRow Tr6;
        protected HtmlInputRadioButton TP_Left_Center;
        protected HtmlInputRadioButton TP_Right_Center;
        protected HtmlInputRadioButton TP_Left_Far;
        protected HtmlInputRadioButton TP_Right_Far;
        protected HtmlInputRadioButton TP_Bottom_Near;
        protected HtmlInputRadioButton TP_Bottom_Center;
        protected HtmlInputRadioButton TP_Bottom_Far;
        protected HtmlTable Table1;
        protected HtmlTableCell Td2;
        protected Panel ChartProperties;
    }
}
