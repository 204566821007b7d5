using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Ajax;

namespace ChartCommands
{
    /// <summary>
    /// Base for the dialog's property pages. It gives access to the host control, the chart, posted
    /// values and the child control search.
    /// </summary>
    internal class PropertyPageBase2 : System.Web.UI.UserControl
    {
        protected Dundas.Charting.WebControl.Ajax.PropertyPagesClassControl PagesControl;
        protected string CaptionValue = string.Empty;
        protected string ImageUrl = string.Empty;
        private bool showCaption = false;
        protected bool InlineLayoutEnabled = true;
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }
        internal virtual string Caption
        {
            get
            {
                return CaptionValue;
            }
            set
            {
                CaptionValue = value;
            }
        }

        internal virtual string GetCaption()
        {
            return CaptionValue;
        }
        protected string GetStateText()
        {
            // ShowCaption picks which of the two labels is returned.
            if (showCaption == true)
            {
                return "控件";
            }
            else
            {
                return "图表";
            }
        }
        public bool ShowCaption
        {
            get
            {
                return showCaption;
            }
            set
            {
                showCaption = value;
            }
        }

        /// <summary>
        /// Property used to access Ajax <see cref="PropertyPagesClassControl">control</see>.
        /// </summary>
        protected PropertyPagesClassControl PropertyPagesControl
        {
            get
            {
                return PagesControl;
            }
        }

        /// <summary>
        /// Property used to access chart object <see cref="Dundas.Charting.WebControl.Chart">chart</see>.
        /// </summary>
        protected Chart Chart
        {
            get
            {
                // Throws NullReferenceException if InitPage has not yet supplied the control.
                return PagesControl.Chart;
            }
        }

        /// <summary>
        /// Property used to access chart context as <see cref="IEnumerable">IEnumerable</see>.
        /// When the chart context is not a IEnumerable a single elemnt array is returned containing the chart context.
        /// </summary>
        protected IEnumerable ChartContextItems
        {
            get
            {
                // A string is also IEnumerable, so a string context would be walked character by
                // character.
                if (PagesControl.ChartContext is IEnumerable)
                {
                    return PagesControl.ChartContext as IEnumerable;
                }
                else
                {
                    // Wraps a single context, including null, so that callers can always use
                    // foreach.
                    object[] items = new object[] { PagesControl.ChartContext };
                    return items;
                }
            }
        }

        internal bool InlineLayout
        {
            get
            {
                return InlineLayoutEnabled;
            }
            set
            {
                InlineLayoutEnabled = value;
            }
        }

        /// <summary>
        /// Overridden <see cref="System.Web.UI.Control.RenderControl(HtmlTextWriter)">RenderControl</see> 
        /// method to handle excpetions
        /// </summary>
        /// <param name="writer">An <see cref="HtmlTextWriter">HtmlTextWriter</see> that represents the output stream to render HTML content on the client.</param>
        public override void RenderControl(HtmlTextWriter writer)
        {
            try
            {
                base.RenderControl(writer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the posted value for a child field named relative to this page. The result is
        /// never null.
        /// </summary>
        protected string GetRequestValue(string name)
        {
            // HttpRequest's indexer searches query string, form, cookies and server variables in
            // turn, so a query string entry with the same key wins over a posted field. Null and
            // empty are both returned as an empty string.
            string id = HttpContext.Current.Request[BuildUniqueKey(name)];
            if (!string.IsNullOrEmpty(id))
            {
                return id;
            }
            else
            {
                return string.Empty;
            }
        }

        protected double GetDoubleValue(string name)
        {
            string id = this.GetRequestValue(name);
            if (!string.IsNullOrEmpty(id))
            {
                try
                {
                    // Invariant culture makes "1.5" read as 1.5 whatever the server culture is. A
                    // comma decimal such as "1,5" fails here or reads as a different number.
                    return double.Parse(id, System.Globalization.CultureInfo.InvariantCulture);

                }
                catch
                {
                }
            }

            // NaN tells the caller that the field was absent, empty or not a number, so zero stays
            // a real posted value. Callers need double.IsNaN to test for it, because NaN never
            // equals itself.
            return double.NaN;

        }

        protected bool GetBoolValue(string name)
        {
            string id = this.GetRequestValue(name);
            // A checked HTML checkbox posts "on" when it has no value attribute, and an unchecked
            // one posts nothing. So a missing, empty or any other value reads as false, and the
            // check ignores case.
            return !string.IsNullOrEmpty(id) && id.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "on";
        }

        /// <summary>
        /// Recursively find controls of a given type.
        /// </summary>
        /// <param name="controls"><see cref="ControlCollection">ControlCollection</see> used to find a <paramref name="type"/>.</param>
        /// <param name="type">Type to search for within the <paramref name="controls"/>.</param>
        /// <returns>A list of controls of Type <paramref name="type"/>.</returns>
        protected System.Collections.IList FindControls(ControlCollection controls, System.Type type)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            foreach (Control ctrl in controls)
            {
                if (type.IsInstanceOfType(ctrl))
                {
                    result.Add(ctrl);
                }
                // Depth-first and parent first, so a match comes before its own matching children.
                // Nested matches are all returned.
                if (ctrl.Controls.Count > 0)
                {
                    result.AddRange(FindControls(ctrl.Controls, type));
                }
            }
            return result;
        }

        /// <summary>
        /// Helper method for safe ClientID usage
        /// </summary>
        /// <param name="name">String that should be a suffix of the Client ID</param>
        /// <returns>This methods will see if current user control is a child of a compound control and return
        /// the ClientID as such</returns>
        protected string BuildUniqueKey(string name)
        {
            string id = this.UniqueID;
            // UniqueID joins naming containers with "$", so a match means the page sits inside
            // another naming container. Otherwise "_" is used, as in ClientID. For UniqueID
            // "Dlg$Title" and name "Size" the key is "Dlg$Title$Size"; for "Title" it is
            // "Title_Size".
            string separator = id.Contains("$") ? "$" : "_";
            return id + separator + name;
        }

        internal virtual string GetImageUrl()
        {
            return ImageUrl;
        }
        /// <summary>
        /// By default every page is shown.
        /// </summary>
        internal virtual bool IsVisible()
        {
            return true;
        }
        internal virtual void InitPage(PropertyPagesClassControl control)
        {
            // Must be called before Chart, PropertyPagesControl or ChartContextItems are used,
            // because they all read PagesControl.
            PagesControl = control;
        }
        /// <summary>
        /// Builds the page's controls outside the normal page lifecycle so the dialog can emit
        /// them.
        /// </summary>
        internal virtual void DeployControls()
        {
            // FrameworkInitialize builds the child controls from the markup. It has to run before
            // OnPreRender and before Controls[0] is read below.
            this.FrameworkInitialize();
            this.OnPreRender(EventArgs.Empty);

            // This needs at least one child whose first entry is a WebControl. Otherwise the cast
            // throws InvalidCastException, and an empty collection throws
            // ArgumentOutOfRangeException.
            if (InlineLayoutEnabled == false)
            {
                ((WebControl)this.Controls[0]).Style["display"] = "none";
            }

            ChartRenderingHelper.b(this);
        }
        /// <summary>
        /// Does nothing by default. Derived pages copy posted values back to the chart here.
        /// </summary>
        internal virtual void ApplyChanges()
        {
        }
    }

    /// <summary>
    /// Holds the title, style, size, colour, font, border, offset, angle and opacity fields. The
    /// page markup binds them by name.
    /// </summary>
    internal class LayoutPropertyPage : PropertyPageBase2
    {
        protected global::System.Web.UI.WebControls.Label TitleLabel;
        protected global::System.Web.UI.WebControls.Label StyleLabel;
        protected global::System.Web.UI.WebControls.DropDownList StyleList;
        protected global::System.Web.UI.WebControls.Label SizeLabel;
        protected global::Dundas.Charting.WebControl.Ajax.DundasNumericEditor SizeEditor;
        protected global::System.Web.UI.WebControls.Label ColorLabel;
        protected global::ChartCommands.DundasColorEditor ColorPickerControl;
        protected global::System.Web.UI.HtmlControls.HtmlTable ColorTable;
        protected global::System.Web.UI.WebControls.Label FontLabel;
        protected global::System.Web.UI.WebControls.Label FontNameLabel;
        protected global::ChartCommands.DundasColorEditor FontPickerControl;
        protected global::System.Web.UI.WebControls.Label ShadowLabel;
        protected global::Dundas.Charting.WebControl.Ajax.DundasFontEditor FontEditor;
        protected global::System.Web.UI.WebControls.Label VisibleLabel;
        protected global::System.Web.UI.WebControls.CheckBox VisibleCheckBox;
        protected global::System.Web.UI.HtmlControls.HtmlTable BorderTable;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell BorderCell;
        protected global::System.Web.UI.WebControls.Label WidthLabel;
        protected global::System.Web.UI.WebControls.Label HeightLabel;
        protected global::ChartCommands.DundasColorEditor WidthPickerControl;
        protected global::System.Web.UI.WebControls.Label OffsetLabel;
        protected global::ChartCommands.ChartElementEditor OffsetEditor;
        protected global::System.Web.UI.WebControls.Label AngleLabel;
        protected global::ChartCommands.ChartElementEditor AngleEditor;
        protected global::System.Web.UI.WebControls.Label OpacityLabel;
        protected global::ChartCommands.DundasColorEditor OpacityPickerControl;
        protected global::System.Web.UI.HtmlControls.HtmlTable OpacityTable;
        protected global::System.Web.UI.WebControls.Panel DetailsPanel;

        /// <summary>
        /// Gets the DefaultProfile.Profile property member of the current context for the Application instance.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                // The cast succeeds only when the profile in use is DefaultProfile or derives from
                // it.
                return (System.Web.Profile.DefaultProfile)this.Context.Profile;
            }
        }

        /// <summary>
        /// Gets the HttpApplication.Application property member of the current context for the Application instance.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return this.Context.ApplicationInstance;
            }
        }
    }
}
