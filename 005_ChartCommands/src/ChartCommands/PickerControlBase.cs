/*
 * A base UserControl that declares, as protected fields, the child controls ColorPickerControl
 * uses: the table, the four numeric editors, the preview panel and cell, the two buttons and a
 * container. It also has typed accessors for the request's profile and application. Nothing in
 * this class assigns the fields.
 */
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dundas.Charting.WebControl;
namespace ChartCommands
{
    internal class PickerControlBase : System.Web.UI.UserControl
    {
        protected global::System.Web.UI.WebControls.Table colorTable;
        protected global::Dundas.Charting.WebControl.Ajax.DundasNumericEditor redEditor;
        protected global::Dundas.Charting.WebControl.Ajax.DundasNumericEditor greenEditor;
        protected global::Dundas.Charting.WebControl.Ajax.DundasNumericEditor blueEditor;
        protected global::Dundas.Charting.WebControl.Ajax.DundasNumericEditor alphaEditor;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell previewCell;
        protected global::System.Web.UI.WebControls.Panel previewPanel;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton primaryButton;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton secondaryButton;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl containerElement;

        /// <summary>
        /// Casts Context.Profile to DefaultProfile, so a profile of any other type throws
        /// InvalidCastException.
        /// </summary>
        protected DefaultProfile Profile
        {
            get { return ((DefaultProfile)(this.Context.Profile)); }
        }

        /// <summary>
        /// Hides UserControl.Application, which returns application state, and returns the
        /// HttpApplication instance of the current context instead.
        /// </summary>
        protected new HttpApplication Application
        {
            get { return this.Context.ApplicationInstance; }
        }
    }
}
