// The label tab's controls (the base that PropertyPagesLabelClassControl names): the fields that its
// markup, ~/PropertyPages/PropertyPagesLabel.ascx, binds by ID.
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl.Ajax
{
	internal class PropertyPagesLabelClass : PropertyPageBase
	{
		protected CheckBox ShowLabels;
		protected CheckBox SmartLabels;
		protected DundasNumericEditor Angle;
		protected ChartCommands.DundasColorEditor Color;
		protected DundasFontEditor Font;
		protected DropDownList Format;
		protected DundasNumericEditor Precision;
		protected HtmlTable LabelStylePos;
		protected HtmlInputRadioButton LP_TopLeft, LP_Top, LP_TopRight, LP_Left, LP_Center, LP_Right, LP_BottomLeft, LP_Bottom, LP_BottomRight, LP_Auto;
		protected HtmlTable LabelStyleOtherPos;
		protected DropDownList LabelStyleOtherList;
		protected Panel ChartProperties;
	}
}
