/*
 * Holds the controls of the error bar property page as protected fields, which the derived error
 * bar page reads and sets during pre-render and apply. It also hides the inherited Profile and
 * Application members with versions read from the current HTTP context.
 */
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl.Ajax;

namespace ChartCommands
{
	/// <summary>
	/// Controls of the error bar property page.
	/// </summary>
	internal class ChartPropertyPageControls : PropertyPageBase2
	{
        protected Label HeaderLabel;
        protected HtmlImage MeanImage;
        protected HtmlImage UpperImage;
        /// <summary>
        /// The page checks NoneRadio only when PercentRadio, StdDevRadio and MeanRadio are all
        /// unchecked.
        /// </summary>
        protected HtmlInputRadioButton NoneRadio;
        protected Label MeanLabel;
        protected HtmlInputRadioButton MeanRadio;
        protected Label UpperLabel;
        protected HtmlImage StdDevImage;
        protected HtmlImage LowerImage;
        protected HtmlInputRadioButton StdDevRadio;
        protected Label StdDevLabel;
        protected HtmlInputRadioButton PercentRadio;
        protected Label LowerLabel;
        protected HtmlTable ValuesTable;
        protected Label FixedLabel;
        protected Label PercentLabel;
        protected HtmlInputRadioButton PercentageRadio;
        /// <summary>
        /// Each numeric editor pairs with the radio beside it and is enabled only while that radio
        /// is checked.
        /// </summary>
        protected DundasNumericEditor PercentageEditor;
        protected Label StdErrorLabel;
        protected HtmlInputRadioButton StdErrorRadio;
        protected DundasNumericEditor StdErrorEditor;
        protected Label CustomLabel;
        protected HtmlInputRadioButton FixedValueRadio;
        protected DundasNumericEditor FixedValueEditor;
        protected Label RangeLabel;
        protected HtmlInputRadioButton CustomRadio;
        protected DundasNumericEditor CustomEditor;
        protected HtmlTable OptionsTable;
        protected Panel OptionsPanel;

        /// <summary>
        /// Casts Context.Profile to DefaultProfile, so another profile type throws
        /// InvalidCastException.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)Context.Profile;
            }
        }
        protected new System.Web.HttpApplication Application
        {
            // Returns the application instance serving the current request, not a stored one.
            get
            {
                return Context.ApplicationInstance;
            }
        }
	}
}
