/*
 * Declares the controls of an error bar property page as protected fields. Each bar style has a
 * radio button, a label and an image, and each calculation method has a radio button, a label and
 * a numeric editor; there are also container tables and a panel. The fields hold no values here,
 * and code built on this class fills and reads them. Two properties expose the current request
 * context's application instance and profile.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Drawing2D;
using Dundas.Charting.WebControl;
using System.Web.Caching;
using System.Web.Profile;

namespace Dundas.Charting.WebControl.Ajax
{
	#region PropertyPagesErrorBarClass class

	/// <summary>
	/// Data classes for the "Error bar Dialog" page.
	/// </summary>
    internal class PropertyPagesErrorBarClass : Dundas.Charting.WebControl.Ajax.PropertyPageBase
	{
		#region Controls

		protected System.Web.UI.WebControls.Label ErrorBarStyleLabel;
		protected HtmlImage ImageBarNone;
		protected HtmlImage ImageBarBoth;
		protected HtmlInputRadioButton ErrorNone;
		protected System.Web.UI.WebControls.Label ErrorNoneLabel;
		protected HtmlInputRadioButton ErrorBoth;
		protected System.Web.UI.WebControls.Label ErrorBothLabel;
		protected HtmlImage ImageBarUpper;
		protected HtmlImage ImageBarLower;
		protected HtmlInputRadioButton ErrorUpper;
		protected System.Web.UI.WebControls.Label ErrorUpperLabel;
		protected HtmlInputRadioButton ErrorLower;
		protected System.Web.UI.WebControls.Label ErrorLowerLabel;
		protected HtmlTable GeneralCont;
		protected System.Web.UI.WebControls.Label CalculationCaption;
		protected System.Web.UI.WebControls.Label StandardLabel;
		/// <summary>
		/// Each calculation method's radio button is followed by the numeric editor that holds that
		/// method's parameter value.
		/// </summary>
		protected HtmlInputRadioButton StandardError;
		protected DundasNumericEditor StandardCalc;
		protected System.Web.UI.WebControls.Label DeviationLabel;
		protected HtmlInputRadioButton DeviationError;
		protected DundasNumericEditor DeviationCalc;
		protected System.Web.UI.WebControls.Label PercentageLabel;
		protected HtmlInputRadioButton PercentageError;
		protected DundasNumericEditor PercentageCalc;
		protected System.Web.UI.WebControls.Label FixedLabel;
		protected HtmlInputRadioButton FixedError;
		protected DundasNumericEditor FixedCalc;
		protected HtmlTable PositionCont;
		protected System.Web.UI.WebControls.Panel ChartProperties;

		#endregion // Controls

		#region Properties

        /// <summary>
        /// ApplicationInstance
        /// </summary>
        protected HttpApplication ApplicationInstance
        {
            get
            {
                // Not cached: each access reads Context again.
                return Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Profile
        /// </summary>
        protected DefaultProfile Profile
        {
            get
            {
                // The explicit cast throws InvalidCastException when the context's profile is not
                // a DefaultProfile.
                return (DefaultProfile)Context.Profile;
            }
        }

        #endregion // Properties        
    }
	
	#endregion
}
