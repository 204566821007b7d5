/*
 * Drives the Legend property page. GetLegend picks the first Legend in the selection and falls
 * back to the chart's default legend. OnPreRender copies that legend's enabled state,
 * inside-docking flag, style and docking position into the form. ApplyChanges reads the posted
 * form back and writes it to each selected Legend, or to the default legend when the selection
 * holds the chart itself or null.
 */
namespace Dundas.Charting.WebControl.Ajax
{
    using System;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using Dundas.Charting.WebControl.Commands;
    using Dundas.Charting.WebControl;
    using ChartCommands;
    using AjaxUtils = ChartCommands.ChartRenderingHelper;

    /// <summary>
    /// Legend properties
    /// </summary>
	internal class PropertyPagesLegendClassControl : PropertyPagesLegendClass
	{
        /// <summary>
        /// OnLoad event handler
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
		}

        /// <summary>
        /// Returns the legend object based on the selected element
        /// </summary>
        private Legend GetLegend()
        {
            // Defaults to the chart's own legend when the selection contains no Legend.
            Legend legend = Chart.Legend;

            foreach (object obj in ChartContext)
            {
                if (obj is Legend)
                {
                    legend = (Legend)obj;
                    break;
                }
            }
            return legend;
        }

		#region Overriden methods and properties

        /// <summary>
        /// Displays or hides the page
        /// </summary>
        /// <returns>True to display the page, false - otherwise</returns>
		internal override bool IsVisible()
		{
            // Shown when any selected item is null, the chart or a legend; a selection of only
            // other elements hides the page.
            foreach (object obj in ChartContext)
            {
                if (obj == null || 
                    obj is Chart || 
                    obj is Legend)
                {
                    return true;
                }
            }
            return false;
		}

        /// <summary>
        /// Applies page changes to the charting control
        /// </summary>
        /// <param name="legend">legend</param>
        private void ApplyChanges(Legend legend)
        {
            // Reads raw posted values. A checked HTML checkbox posts on and an unchecked one posts
            // nothing, so a missing value turns the setting off.
            HttpRequest request = HttpContext.Current.Request;

            // ENABLED
            string enabled = request[GetUniqueID("LegendEnalbeld")];
            legend.Enabled = (!string.IsNullOrEmpty(enabled) && enabled.ToLower() == "on") ? true : false;

            // INSIDE
            string inside = request[GetUniqueID("LegendIside")];
            if (!string.IsNullOrEmpty(inside) && inside.ToLower() == "on")
            {
                legend.DockInsideChartArea = true;
                string dockToChartArea = legend.DockToChartArea;
                // A DockToChartArea naming no existing area is treated as empty, and an empty name
                // falls back to the first chart area. For example, a stale name with areas present
                // becomes ChartAreas[0].Name; with no areas the property is left as it was.
                if (Chart.ChartAreas.GetIndex(dockToChartArea) == -1)
                {
                    dockToChartArea = string.Empty;
                }
                if (string.IsNullOrEmpty(dockToChartArea) && Chart.ChartAreas.Count > 0)
                {
                    legend.DockToChartArea = Chart.ChartAreas[0].Name;
                }
            }
            else
            {
                legend.DockInsideChartArea = false;
            }

            // LEGEND PLACEMENT
            string placement = request[GetUniqueID("_placement_")];
            if (!string.IsNullOrEmpty(placement))
            {
                // Posted placement values look like TP_Top_Near. Dropping the three-character
                // prefix and splitting gives Top and Near, which ParseLegendDocking turns into
                // docking and alignment.
                string[] par = placement.Substring(3).Split('_');
                // OnPreRender reflects the docking placement back into the form only while
                // Position.Auto is on, so it is switched on here.
                legend.Position.Auto = true;

                LegendDocking docking;
                StringAlignment alignment;
                AjaxUtils.ParseLegendDocking(par, out docking, out alignment);
                
                legend.Docking = docking;
                legend.Alignment = alignment;
            }

            // LEGEND STYLE
            string legendStyle = GetRequestValue("LegendStyle");
            if (!string.IsNullOrEmpty(legendStyle))
            {
                // An unknown style name is ignored, and the legend keeps its current style.
                try
                {
                    legend.LegendStyle = (LegendStyle)Enum.Parse(typeof(LegendStyle), legendStyle, true);
                }
                catch
                { }
            }
        }


        /// <summary>
        /// Apply changes
        /// </summary>
        internal override void ApplyChanges()
        {
            base.ApplyChanges();

            // Each Legend in the selection is updated, and a chart or null item updates the
            // chart's default legend instead.
            foreach (object obj in ChartContext)
            {
                if (obj is Legend)
                {
                    ApplyChanges((Legend)obj);
                }
                else if (obj is Chart || obj == null)
                {
                    ApplyChanges(Chart.Legend);
                }
            }
        }

        #endregion

        // FormsPage members
        #region FormsPage members

        /// <summary>
        /// Call when the user control is initilized with the parent control
        /// </summary>
        /// <param name="control">Parent chart control</param>
        internal override void InitPage(PropertyPagesClassControl control)
        {
            base.InitPage(control);

            // Set caption text
            this.captionText = "Legend";

            // Set image URL
            Command command = Chart.UI.Commands.FindCommand(ChartCommandType.ToggleLegend);
            // The ToggleLegend command supplies the page icon; without that command no icon URL is
            // set.
            if (command != null)
            {
                imageUrl = ChartHttpHandler.GetChartCommandImageUrl(command);
            }
        }

        #endregion

        #region Page Life Cycle

        /// <summary>
        /// OnPreRender event handler
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The form shows the same legend that GetLegend picks.
            Legend legend = GetLegend();
            LegendEnalbeld.Checked = legend.Enabled;
            // Client-side toggle that disables ChartProperties while the legend is off, leaving
            // the enabled checkbox and its label usable.
            LegendEnalbeld.Attributes["onclick"] = "Dundas_PP.disableElm('" + ChartProperties.ClientID + "', !this.checked, '" + LegendEnalbeld.ClientID + "," + EnabledLabel.ClientID + "')";

            // Checked only when the legend is docked inside a named area; an empty name or NotSet
            // shows the box unchecked.
            LegendIside.Checked = (legend.DockInsideChartArea && !string.IsNullOrEmpty(legend.DockToChartArea) && legend.DockToChartArea != "NotSet");
            // Locked when there is no chart area to dock into or when the legend is off.
            LegendIside.Disabled = Chart.ChartAreas.Count == 0 || !LegendEnalbeld.Checked;
            
            // Legend style
            this.LegendStyle.Items.Clear();
            // The list is rebuilt from the enum names on each render, so ApplyChanges can parse
            // the posted name straight back.
            foreach (string style in Enum.GetNames(typeof(LegendStyle)))
            {
                this.LegendStyle.Items.Add(new ListItem(style, style));
            }
            ListItem item = this.LegendStyle.Items.FindByValue(legend.LegendStyle.ToString());
            if (item != null)
            {
                item.Selected = true;
            }
            this.LegendStyle.Enabled = LegendEnalbeld.Checked;
            
            // Placement
            if (legend.Position.Auto)
            {
                // The radio ID is TP_ plus the adjusted docking and alignment pair, matching the
                // TP_ fields of the base class. With a manual position, no radio is checked.
                string placement = "TP_" + AjaxUtils.AdjustDockingValue(legend.Docking.ToString(), legend.Alignment.ToString());
                HtmlInputRadioButton crb = (FindControl(placement) as HtmlInputRadioButton);
                if (crb != null)
                {
                    crb.Checked = true;
                }
            }

            // Disable entire section if it is not visible
            if (!LegendEnalbeld.Checked)
            {
                // Server-side match for the client toggle: with the legend off, every placement
                // radio in Table1 renders disabled.
                foreach (HtmlInputControl rb in GetElementsByType(Table1.Controls, typeof(HtmlInputRadioButton)))
                {
                    rb.Disabled = true;
                }
            }
        }

        #endregion
    }
}
