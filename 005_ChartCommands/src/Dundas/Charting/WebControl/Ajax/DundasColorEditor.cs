/*
 * Renders a color picker as a single-row table with a hidden input, a color swatch and a "..."
 * button. The hidden input holds the color as "A,R,G,B" text, and the swatch is painted in that
 * color at a matching opacity. Color and the change script persist in ViewState, and
 * CreateChildControls builds the markup from them. When a chart is attached, the button's onclick
 * calls a client routine with the chart's UniqueID, a color-dialog command prefix and this
 * control's ClientID. Render forces Enabled on for the base render only and then restores it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace Dundas.Charting.WebControl.Ajax
{
    [DefaultProperty("Color")]
    [ToolboxData("<{0}:DundasColorEditor runat=server width=\"100px\"></{0}:DundasColorEditor>")]
    internal class DundasColorEditor : System.Web.UI.WebControls.WebControl
    {
        private Chart chart;

        public DundasColorEditor()
            : base(HtmlTextWriterTag.Table)
        {

        }
        #region public 
        [Browsable(false)]
        public Chart Chart
        {
            get { return this.chart; }
            set { this.chart = value; }
        }

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Browsable(true)]
        public Color Color
        {
            get
            {
                // Falls back to Color.Empty when no color has been stored yet.
                return this.ViewState["Color"] != null ? (Color)this.ViewState["Color"] : Color.Empty;
            }
            set
            {
                this.ViewState["Color"] = value;
            }
        }

        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Browsable(true)]
        public string OnValueChangeScript
        {
            get
            {
                return this.ViewState["OnValueChange"] != null ? (string)this.ViewState["OnValueChange"] : "";
            }
            set
            {
                this.ViewState["OnValueChange"] = value;
            }
        }
        #endregion

        #region private && internal
        /// <summary>
        /// Parses four comma-separated integers in A,R,G,B order, the order Color2String writes.
        /// Any other part count yields Color.Empty. A non-numeric part throws from int.Parse, and a
        /// value outside 0-255 throws from Color.FromArgb. A result whose ARGB value is 0
        /// ("0,0,0,0") becomes Color.Empty, so Color.Empty survives a round trip through
        /// Color2String.
        /// </summary>
        internal static Color String2Color(string input)
        {
            string[] arColor = input.Split(new char[] { ',' });
            if (arColor.Length == 4)
            {
                Color c = Color.FromArgb(int.Parse(arColor[0]), int.Parse(arColor[1]), int.Parse(arColor[2]), int.Parse(arColor[3]));
                return c.ToArgb() == 0 ? Color.Empty : c;
            }
            return Color.Empty;
        }
        internal static string Color2String(Color input)
        {
            return
            String.Format("{0},{1},{2},{3}",
                input.A,
                input.R,
                input.G,
                input.B);
        }
        #endregion
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            this.Attributes["cellpadding"] = "0px";
            this.Attributes["cellspacing"] = "0px";

            
            TableRow row = new TableRow();
            this.Controls.Add(row);
            TableCell cell = new TableCell();
            row.Cells.Add(cell);

            HtmlInputHidden inpt = new HtmlInputHidden();
            cell.Controls.Add(inpt);
            // Each child ID is this control's ID plus a fixed suffix, so every part has a name
            // derived from the parent.
            inpt.ID = this.ID + "Value";
            if (this.OnValueChangeScript != string.Empty)
            {
                inpt.Attributes["onchange"] = this.OnValueChangeScript;
            }
            inpt.Value = Color2String(
                this.Color
                );

            Panel disp = new Panel();
            cell.Controls.Add(disp);
            cell.CssClass = "ds_pp_ctrlb";
            disp.ID = this.ID + "Display";
            // Here "opacity" holds a transparency percentage, truncated by the cast. For A=255:
            // 255/2.55 = 100, so opacity is 0, giving filter alpha(opacity=100) and CSS opacity 1.
            // For A=128: 100 - 50.19 = 49.8, cast to 49, giving filter 51 and CSS opacity 0.51.
            int opacity = (int)(100D - this.Color.A / 2.55D);
            disp.Style["filter"] = "alpha(opacity=" + (100 - opacity).ToString() + ")";
            disp.Style["opacity"] = (1.0F - opacity / 100.0F).ToString();
            disp.Style["margin-left"] = "3px";
            disp.Style["margin-right"] = "3px";
            disp.BackColor = this.Color;
            disp.CssClass = "ds_pr_pages";
            disp.Controls.Add(new LiteralControl("&nbsp;"));

            TableCell btnCell = new TableCell();
            row.Cells.Add(btnCell);
            btnCell.Width = new Unit(16,UnitType.Pixel);
            HtmlInputButton btn = new HtmlInputButton();
            btn.Style["width"] = "20px";
            btn.Style["padding-left"] = "2px";
            btn.Style["padding-right"] = "2px";
            btn.ID = this.ID + "PopupBtn";
            btn.Value = "...";
            // The button alone reflects the real Enabled value, read here before Render
            // temporarily forces Enabled on.
            btn.Disabled = !this.Enabled;
            btn.Attributes["class"] = "ds_pr_pages";
            // Without a chart, the button gets no onclick handler.
            if (this.chart != null)
            {
                string initCall = string.Format( "Dundas_PP.callClrDlg(event,'{0}','{1}','{2}');", this.chart.UniqueID, ChartCallbackManager.commandPrefix + "clrdlg::", this.ClientID );
                btn.Attributes["onclick"] = initCall;
            }
            btnCell.Controls.Add(btn);

        }
        protected override void Render(HtmlTextWriter writer)
        {
            // Children must exist before rendering. Enabled is switched on only for base.Render so
            // the outer table is not rendered as disabled, and the original value is put back
            // afterward.
            this.EnsureChildControls();
            bool enabled = this.Enabled;
            this.Enabled = true;
            base.Render(writer);
            this.Enabled = enabled;
        }
    }
}
