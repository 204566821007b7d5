/*
 * Declares the server controls of the appearance property page in three groups: border, font and
 * background. Each group has its labels, its value editors and a containing HTML table. It also
 * exposes the request's profile and the running HTTP application, both read from the current
 * context.
 */
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using ChartCommands;

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// Summary description for PropertyPagesAppearance.
	/// </summary>
	internal class PropertyPagesAppearanceClass : Dundas.Charting.WebControl.Ajax.PropertyPageBase
	{
		#region Controls declaration

		/// <summary>
		/// The derived control class uses these fields by name. It enables or disables each section
		/// through its container, fills BorderStyle with dash style names and loads the element's
		/// current values into the editors.
		/// </summary>
		protected System.Web.UI.WebControls.Label BorderLabel;
		protected System.Web.UI.WebControls.Label BorderStyleLabel;
		protected System.Web.UI.WebControls.DropDownList BorderStyle;
		protected System.Web.UI.WebControls.Label BorderWidthLabel;
		protected DundasNumericEditor BorderWidth;
		protected System.Web.UI.WebControls.Label BorderColorLabel;
		protected DundasColorEditor BorderColor;
		protected System.Web.UI.HtmlControls.HtmlTable BorderContainer;
		protected System.Web.UI.WebControls.Label FontLabel;
		protected System.Web.UI.WebControls.Label FontColorLabel;
		protected DundasColorEditor FontColor;
		protected System.Web.UI.WebControls.Label FontTypeLabel;
		protected DundasFontEditor FontType;
		protected System.Web.UI.WebControls.Label FontAutoSizeLabel;
		protected System.Web.UI.WebControls.CheckBox FontAutoSize;
		protected System.Web.UI.HtmlControls.HtmlTable FontContainer;
		protected System.Web.UI.HtmlControls.HtmlTableCell Td3;
		protected System.Web.UI.WebControls.Label BackgroundLabel;
		protected System.Web.UI.WebControls.Label BackColorLabel;
		protected DundasColorEditor BackColor;
		protected System.Web.UI.WebControls.Label BackGradientLabel;
		protected ChartElementEditor BackGradient;
		protected System.Web.UI.WebControls.Label BackHatchLabel;
		protected ChartElementEditor BackHatch;
		protected System.Web.UI.WebControls.Label BackColor2Label;
		protected DundasColorEditor BackColor2;
		protected System.Web.UI.HtmlControls.HtmlTable BackgroundContainer;
		protected System.Web.UI.WebControls.Panel ChartProperties;

		#endregion
		
		/// <summary>
		/// Instance of the DefaultProfile class wich is used for profile storage.
		/// </summary>
		protected DefaultProfile Profile
		{
			get
			{
				// A null profile passes through the cast as null. A profile object of any type
				// other than DefaultProfile makes the cast throw InvalidCastException.
				return (DefaultProfile)this.Context.Profile;
			}
		}

		/// <summary>
		/// Current HTTP application instance.
		/// </summary>
		protected HttpApplication ApplicationInstance
		{
			get
			{
				// Read from the current context on every access; nothing is cached on this
				// control.
				return this.Context.ApplicationInstance;
			}
		}
	}
}
