/*
 * Loads one chart area's 3D settings into the page's controls before rendering, and writes posted
 * form values back to chart areas on apply. ChartContext decides both which area is shown and
 * which areas are changed: a ChartArea or Series targets one area, while a Chart or null entry
 * targets all of them. Client-side onclick scripts mirror the server-side rules that turn inputs
 * on and off.
 */
namespace Dundas.Charting.WebControl.Ajax
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.Profile;
    using System.Collections;
    using System.Drawing.Design;

    /// <summary>
    /// PropertyPages3DClassControl.
    /// </summary>
    internal class PropertyPages3DClassControl : PropertyPages3DClass
    {
        /// <summary>
        /// Gets the chart area.
        /// </summary>
        /// <returns></returns>
        private ChartArea GetChartArea()
        {
            // Resolution order: the context itself if it is a ChartArea, then the first ChartArea
            // or Series item in an enumerable context, then the first chart area; with no areas
            // and no match the result is null.
            object currContext = ChartContext;

            ChartArea defaultArea = null;
            if (Chart.ChartAreas.Count > 0)
            {
                defaultArea = Chart.ChartAreas[0];
            }

            if (currContext is ChartArea)
            {
                return (ChartArea)currContext;
            }

            if (currContext is IEnumerable)
            {
                foreach (object obj in ((IEnumerable)currContext))
                {

                    if (obj is ChartArea)
                    {
                        return (ChartArea)obj;
                    }

                    if (obj is Series)
                    {
                        Series ser = (Series)obj;
                        // A Series maps to its area by name; for example, a series whose ChartArea
                        // is "Default" gives ChartAreas["Default"].
                        return Chart.ChartAreas[ser.ChartArea];
                    }
                }
            }

            return defaultArea;

        }

        /// <summary>
        /// Determines whether this instance is visible.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </returns>
        internal override bool IsVisible()
        {
            foreach (object obj in ChartContext)
            {
                ChartArea area = obj as ChartArea;
                // True as soon as any item is null, a Chart, a Series or a ChartArea; an empty
                // context gives false.
                if (obj == null || (obj is Chart) || (obj is Series) || (area != null))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the changes.
        /// </summary>
        /// <param name="area">The area.</param>
        public void ApplyChanges(ChartArea area)
        {
            HttpRequest req = System.Web.HttpContext.Current.Request;

            // A checked HTML checkbox posts "on", so any other value clears the flag.
            area.Area3DStyle.Enable3D = (GetRequestValue("Enable3D") == "on");
            // Lighting is not read from the form; every apply sets it to Realistic.
            area.Area3DStyle.Light = LightStyle.Realistic;
            area.Area3DStyle.RightAngleAxes = (GetRequestValue("RightAngle") == "on");

            // Vertical maps to XAngle and Horizontal to YAngle, matching how OnPreRender fills
            // those editors. The int cast truncates toward zero, so 30.7 gives 30 and -10.9 gives
            // -10.
            area.Area3DStyle.XAngle = (int)GetRequestDouble("VerticalValue");
            area.Area3DStyle.YAngle = (int)GetRequestDouble("HorizontalValue");





            area.Area3DStyle.Clustered = (GetRequestValue("Clustered") == "on");



            area.Area3DStyle.PointDepth = (int)GetRequestDouble("DepthValue");
            area.Area3DStyle.PointGapDepth = (int)GetRequestDouble("GapDepthValue");
            area.Area3DStyle.Perspective = (int)GetRequestDouble("PespectiveValue");


        }


        /// <summary>
        /// Applies the changes.
        /// </summary>
        internal override void ApplyChanges()
        {
            base.ApplyChanges();

            foreach (object obj in ChartContext)
            {
                if (obj is ChartArea)
                {
                    ApplyChanges((ChartArea)obj);
                }
                else if (obj is Series)
                {
                    Series ser = (Series)obj;
                    ApplyChanges(Chart.ChartAreas[ser.ChartArea]);
                }
                else if (obj is Chart || obj == null)
                {
                    // A Chart or null entry applies the form to every area, and the loop then
                    // stops because no other entry could add an area.
                    foreach (ChartArea area in Chart.ChartAreas)
                    {
                        ApplyChanges(area);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Initializes the page.
        /// </summary>
        /// <param name="control">The control.</param>
        internal override void InitPage(PropertyPagesClassControl control)
		{
			base.InitPage(control);

			this.captionText = "3D";

			Command command = Chart.UI.Commands.FindCommand(ChartCommandType.Toggle3D);
			// When no Toggle3D command exists, imageUrl keeps whatever value the base set.
			if(command != null)
			{
				this.imageUrl = ChartHttpHandler.GetChartCommandImageUrl(command);
			}

		}


        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.PreRender"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);


            // Every numeric editor among the controls gets the chart before any values are set.
            foreach (DundasNumericEditor numericEditor in GetElementsByType(Controls, typeof(DundasNumericEditor)))
            {
                numericEditor.Chart = Chart;
            }


            if (Chart.ChartAreas.Count > 0)
            {
                ChartArea area = GetChartArea();




                Enable3D.Checked = area.Area3DStyle.Enable3D;
                // Client script: clearing the box disables both property tables; checking it
                // enables them and then disables the perspective input again when right-angle axes
                // is checked.
                Enable3D.Attributes["onclick"] = "Dundas_PP.disableElm('" + ChartPropertiesEx.ClientID + "," + ChartPropertiesEx2.ClientID + "', !this.checked); if (this.checked) {Dundas_PP.disableContrById('" + Pespective.ClientID + "Value'," + RightAngle.ClientID + ".checked)};";
                RightAngle.Checked = area.Area3DStyle.RightAngleAxes;
                RightAngle.Attributes["onclick"] = "Dundas_PP.disableContrById('" + Pespective.ClientID + "Value', this.checked)";
                Pespective.Value = area.Area3DStyle.Perspective;
                // Server side of the same rule: right-angle axes turns perspective off.
                Pespective.Enabled = !RightAngle.Checked;

                Clustered.Checked = area.Area3DStyle.Clustered;

                Depth.Value = area.Area3DStyle.PointDepth;
                GapDepth.Value = area.Area3DStyle.PointGapDepth;
                Vertical.Value = area.Area3DStyle.XAngle;
                Horizontal.Value = area.Area3DStyle.YAngle;

                // With 3D off, every other input starts disabled, matching what the Enable3D click
                // script does in the browser.
                if (!Enable3D.Checked)
                {
                    RightAngle.Disabled = true;
                    Pespective.Enabled = false;

                    Clustered.Disabled = true;

                    Depth.Enabled = false;
                    GapDepth.Enabled = false;


                    Horizontal.Enabled = false;
                    Vertical.Enabled = false;

                }

            }

        }

    }
}
