using System;
using ChartCommands;
using AjaxUtils = ChartCommands.ChartRenderingHelper;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// This is a base class for all property page classes.
	/// </summary>
	internal class PropertyPageBase : System.Web.UI.UserControl
	{
		#region Fields

		/// <summary>
		/// The page title.
		/// </summary>
		protected string captionText = String.Empty;

		/// <summary>
		/// The page image.
		/// </summary>
		protected string imageUrl = String.Empty;

		/// <summary>
		/// The parent class for all tab control classes.
		/// </summary>
		protected PropertyPagesClassControl parentControl;

		/// <summary>
		/// This property gets and sets whether the text direction is right to left or left to right.
		/// This property is true if the text direction is from right to left.
		/// It is false if the direction is from left to right.
		/// </summary>
		private bool rightToLeft;

		/// <summary>
		/// Defines whether the page should appear within tabs collection
		/// </summary>
		protected bool display = true;

		#endregion Fields

		#region Overriden Methods

		/// <summary>
		/// Page render event (overriden).
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}

		#endregion // Overriden Methods

		#region Public methods

		/// <summary>
		/// Retrieve caption for the particular tab page.
		/// Captions are used to display graphical elements of the tab pages.
		/// </summary>
		internal virtual string Caption
		{
			get
			{
				return this.captionText;
			}
			set
			{
				this.captionText = value;
			}
		}

		/// <summary>
		/// Retrieves caption for the particular tab page.
		/// Captions are used to display graphical elements of the tab pages.
		/// </summary>
		/// <returns>Caption text string.</returns>
		internal virtual string GetCaption()
		{
			// Returns the same field as the Caption getter.
			return this.captionText;
		}

		/// <summary>
		/// Gets the style for text labels (LTR or RTL)
		/// </summary>
		/// <returns>CSS style name</returns>
		protected string GetTextStyle()
		{
			// Right-to-left pages get "ds_tdl", all others "ds_tdr".
			return this.RightToLeft ?
				"ds_tdl" :
				"ds_tdr";
		}

		/// <summary>
		/// This property gets and sets whether the text direction is right to left or left to right.
		/// This property is true if the text direction is from right to left.
		/// It is false if the direction is from left to right.
		/// </summary>
		public bool RightToLeft
		{
			set { this.rightToLeft = value; }
			get { return this.rightToLeft; }
		}

		#endregion // Public methods

		#region Public properties

		/// <summary>
		/// Returns reference to the main UI control for the property pages group
		/// </summary>
		protected PropertyPagesClassControl PageControl
		{
			get
			{
				return this.parentControl;
			}
		}

		/// <summary>
		/// Returns reference to the selected chart control
		/// </summary>
		protected Chart Chart
		{
			get
			{
				return this.PageControl.Chart;
			}
		}

		/// <summary>
		/// Reference to the selected chart objects
		/// </summary>
		protected IEnumerable ChartContext
		{
			get
			{
				// A single selected object, including null, is wrapped in a one-element array so
				// callers can always iterate. The appearance page treats a null entry as the chart
				// itself.
				if (this.parentControl.ChartContext is IEnumerable)
					return this.parentControl.ChartContext as IEnumerable;
				else
					return new object[] {this.parentControl.ChartContext};
			}
		}

		/// <summary>
		/// When false, DeployControls hides the first child control with display:none instead of
		/// removing it.
		/// </summary>
		internal bool Display
		{
			get { return this.display; }
			set { this.display = value; }
		}		

		#endregion // Public properties

		#region Overriden RenderControl method

		/// <summary>
		/// Render control with property page.
		/// </summary>
		/// <param name="writer">Html text writer.</param>
		public override void RenderControl(System.Web.UI.HtmlTextWriter writer)
		{
			try
			{
				base.RenderControl(writer);
			}
			catch( System.Exception ex )
			{
				throw ex;
			}
		}
		#endregion // Overriden RenderControl method

		#region Http request navigation

		/// <summary>
		/// Retrieves parameter of type string from the current HTTP request.
		/// </summary>
		/// <param name="valueName">Parameter name.</param>
		/// <returns>Parameter of type string.</returns>
		protected string GetRequestValue(string valueName)
		{
			// The key is the page-qualified name from GetUniqueID, not the bare name.
			string returnValue = HttpContext.Current.Request[this.GetUniqueID(valueName)];

			// Never returns null: a missing or empty field gives an empty string.
			if (!String.IsNullOrEmpty(returnValue))
			{
				return returnValue;
			}

			return String.Empty;
		}

		/// <summary>
		/// Retrieves parameter of type double from the current HTTP request.
		/// </summary>
		/// <param name="valueName">Parameter name.</param>
		/// <returns>Parameter of type double.</returns>
		protected double GetRequestDouble(string valueName)
		{
			string strValue = this.GetRequestValue(valueName);
			if (!String.IsNullOrEmpty(strValue))
			{
				try
				{
					// Parsed with the invariant culture, so "1.5" is read the same whatever the
					// server culture. Missing or unparseable input returns NaN, which callers must
					// handle.
					return Double.Parse(strValue, CultureInfo.InvariantCulture);
				}
				catch
				{
				}
			}

			return Double.NaN;
		}

		/// <summary>
		/// Retrieves parameter of type bool from the current HTTP request.
		/// </summary>
		/// <param name="valueName">Parameter name.</param>
		/// <returns>Parameter of type bool.</returns>
		protected bool GetRequestBool(string valueName)
		{
			string strValue = this.GetRequestValue(valueName);
			// Only "on", in any case, is true. Browsers post a checked checkbox without a value
			// attribute as "on" and omit unchecked ones, so a missing field means false.
			return ( !String.IsNullOrEmpty(strValue) && strValue.ToLower(CultureInfo.InvariantCulture) == "on" );
		}

		#endregion // Http request navigation

		#region Methods

		/// <summary>
		/// Searches (recursively) within any web control collection using a recursive approach for elements with supplied type.
		/// </summary>
		/// <param name="controls">Controls collection.</param>
		/// <param name="type">Element type.</param>
		/// <returns>List of controls with required type.</returns>
		protected IList GetElementsByType(System.Web.UI.ControlCollection controls, Type type)
		{
			ArrayList foundControls = new ArrayList();

			// Depth-first: a match is added before its descendants, and the children of a matching
			// control are searched too.
			foreach (System.Web.UI.Control ctl in controls)
			{
				if (type.IsInstanceOfType(ctl))
				{
					foundControls.Add(ctl);
				}
				if (ctl.Controls.Count > 0)
				{
					foundControls.AddRange(this.GetElementsByType(ctl.Controls, type));
				}
			}

			return foundControls;
		}
		#endregion // Methods

		/// <summary>
		/// Gets page unique ID
		/// </summary>
		/// <param name="ID">Internal (unsiamed) ID</param>
		/// <returns>Page unique ID</returns>
		protected string GetUniqueID(string ID)
		{
			string parentUniqueID = this.UniqueID;
			// The separator follows the one already in this control's UniqueID. Example: UniqueID
			// "a$b" and ID "BorderStyle" give "a$b$BorderStyle"; a UniqueID containing ":" uses
			// ":" instead.
			string parentUniqueIDSeparator = parentUniqueID.Contains(":") ?
				":" :
				"$";
			return String.Concat(parentUniqueID, parentUniqueIDSeparator, ID);
		}
	
		# region Property Helpers

		/// <summary>
		/// Gets the URL of the image shown for the property page
		/// </summary>
		/// <returns>Image URL</returns>
		internal virtual string GetImageUrl()
		{
			return this.imageUrl;
		}

		/// <summary>
		/// Gets value indicating if the property page is visible and can be displayed in the UI
		/// </summary>
		/// <returns>True if property page can be used in the UI</returns>
		internal virtual bool IsVisible()
		{
			// Base pages are always offered; derived pages narrow this by the selection.
			return true;
		}

		/// <summary>
		/// Initializes the property page
		/// </summary>
		/// <param name="control">Main UI control</param>
		internal virtual void InitPage(PropertyPagesClassControl control)
		{
			// Must run before PageControl, Chart or ChartContext are read, since they all go
			// through parentControl and fail while it is null.
			this.parentControl = control;
		}

		/// <summary>
		/// This method is used to deploy page controls of a particular tab page within the tabs control collection.
		/// Call of the method is required to make all controls on a current page visible.
		/// Controls on other pages are not visible until user switches to the particular page.
		/// </summary>
		internal virtual void DeployControls()
		{
			// Instantiate control
			this.FrameworkInitialize();

			// Page render event will be called here. Render controls.
			this.OnPreRender(EventArgs.Empty);

			// Hide the page if it should not be displayed
			if (!this.display)
			{
				((System.Web.UI.WebControls.WebControl)this.Controls[0]).Style["display"] = "none";
			}

			// Dynamically replace problematic CSS properties
			AjaxUtils.ApplyDefaultCssClass(this);
		}


		/// <summary>
		/// Applies changes from radio buttons, list boxes, etc. to the backing objects
		/// </summary>
		internal virtual void ApplyChanges()
		{
		}

		#endregion /// Property Helpers
	}
}
