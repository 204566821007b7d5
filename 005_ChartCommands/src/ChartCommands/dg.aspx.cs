/*
 * Declares the server controls of the legend property page as protected fields so the derived
 * LegendPage can read and set them. The controls are an enabled checkbox, a dock-inside checkbox,
 * a style dropdown, docking and alignment radio buttons, and the table and panel that hold them.
 * No behavior lives here; all of the page logic is in LegendPage.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ChartCommands
{
	internal class LegendPageBase : PropertyPageBase2
	{
        protected System.Web.UI.WebControls.Label EnabledLabel;
        protected System.Web.UI.HtmlControls.HtmlTableRow EnabledRow;
        protected System.Web.UI.WebControls.Label DockAreaLabel;
        /// <summary>
        /// LegendPage.OnPreRender sets its Checked state from the legend, and that state decides
        /// whether the dock-inside checkbox, the style dropdown and the position radios are
        /// enabled.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox EnabledCheckBox;
        protected System.Web.UI.WebControls.Label DockInsideLabel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox DockInsideCheckBox;
        protected System.Web.UI.WebControls.Label StyleLabel;
        protected System.Web.UI.WebControls.DropDownList StyleDropDown;
        protected System.Web.UI.HtmlControls.HtmlTableCell StyleCell;
        protected System.Web.UI.WebControls.Label PositionLabel;
        protected System.Web.UI.WebControls.Label AlignmentLabel;
        /// <summary>
        /// OnPreRender picks the radio to check by looking up a built ID with FindControl, not
        /// through these fields.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DockTopRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DockBottomRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DockLeftRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DockRightRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DockCenterRadio;
        protected System.Web.UI.HtmlControls.HtmlTableRow AlignmentRow;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignNoneRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignNearRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignCenterRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignFarRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignTopRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignMiddleRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AlignBottomRadio;
        /// <summary>
        /// When the legend is disabled, OnPreRender disables every radio button found among this
        /// table's controls.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlTable PositionTable;
        protected System.Web.UI.HtmlControls.HtmlTableCell PositionCell;
        protected System.Web.UI.WebControls.Panel ChartPanel;
	}
}
