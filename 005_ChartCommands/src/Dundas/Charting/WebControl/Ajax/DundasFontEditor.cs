using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Dundas.Charting.WebControl.Ajax
{
    /// <summary>
    /// Server control to edit a font.
    /// </summary>
    [DefaultProperty("DialogFont")]
    [ToolboxData("<{0}:DundasFontEditor runat=server width=\"100px\"></{0}:DundasFontEditor>")]
    internal class DundasFontEditor : System.Web.UI.WebControls.WebControl
    {
        #region " Constructors "

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DundasFontEditor()
            :
            base(HtmlTextWriterTag.Table)
        {
        }

        #endregion
        #region " Font2String | String2Font conversion functions "

        /// <summary>
        /// Returns the default font.
        /// </summary>
        /// <returns>Font value.</returns>
        internal static Font EmptyFont
        {
            // Returns a new instance on each call. If the named family can't be created, it falls
            // back to the first installed family at size 8.
            get
            {
                try
                {
                    return new Font("Microsoft Sans Serif", 8);
                }
                catch
                {
                }
                return new Font(FontFamily.Families[0], 8);
            }
        }

        /// <summary>
        /// Converts string to the font.
        /// </summary>
        /// <param name="input">Font serialized to string.</param>
        /// <returns>Deserialized font.</returns>
        internal static Font String2Font(string input)
        {
            try
            {
                // Uses the invariant culture so the stored string does not depend on the server
                // culture. Any parse failure yields EmptyFont instead of throwing.
                return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(input);
            }
            catch
            {
            }
            return EmptyFont;
        }

        /// <summary>
        /// Converts font to a string.
        /// </summary>
        /// <param name="input">Font to serialize.</param>
        /// <returns>Font in a string format.</returns>
        internal static string Font2String(Font input)
        {
            // Uses the invariant form so the result round-trips through String2Font.
            return TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(input);
        }
        #endregion
        #region " Properties "

        /// <summary>
        /// Font edited by the control.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Browsable(true)]
        public Font DialogFont
        {
            get
            {
                // When unset, a fresh default font is returned, never null.
                if (ViewState["DialogFont"] != null)
                {
                    return (Font)ViewState["DialogFont"];
                }
                return EmptyFont;
            }
            set
            {
                ViewState["DialogFont"] = value;
            }
        }

        /// <summary>
        /// Script to execute after the value is changed.
        /// </summary>
        [Browsable(true)]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string OnValueChangeScript
        {
            get
            {
                if (ViewState["OnValueChangeScript"] != null)
                {
                    return (string)ViewState["OnValueChangeScript"];
                }

                // Empty when unset, so the check in CreateChildControls adds no onchange
                // attribute.
                return "";
            }
            set
            {
                ViewState["OnValueChangeScript"] = value;
            }
        }
        /// <summary>
        /// Chart control which called font editor.
        /// </summary>
        ///
        [Browsable(false)]
        public Chart Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                _chart = value;
            }
        }

        /// <summary>
        /// Chart control which called font editor.
        /// </summary>
        private Chart _chart = null;
        #endregion
        #region " Overriden controls methods "

        /// <summary>
        /// Creates child controls control.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Builds one table row: a text cell holding a hidden input and a panel, then a cell
            // with the browse button.
            base.CreateChildControls();
            // Set custom atributes
            this.Attributes["cellPadding"] = "0px";
            this.Attributes["cellSpacing"] = "0px";
            // Create table row
            TableRow row = new TableRow();
            this.Controls.Add(row);

            // Create table cell
            TableCell cell = new TableCell();
            row.Cells.Add(cell);

            // Create hidden input control which holds font in a serialized form.
            HtmlInputHidden dialogValue = new HtmlInputHidden();
            cell.Controls.Add(dialogValue);
            // The button script reads the element whose id is ClientID + "Value", so this suffix
            // must stay in step with that script.
            dialogValue.ID = this.ID + "Value";
            dialogValue.Value = Font2String(this.DialogFont);
            if (this.OnValueChangeScript != String.Empty)
            {
                dialogValue.Attributes["onchange"] = this.OnValueChangeScript;
            }

            // Create panel which holds font in a text form
            Panel dialogPanel = new Panel();
            cell.Controls.Add(dialogPanel);
            cell.CssClass = "ChartFontEditorTextCell";

            // Set panel proeprties
            dialogPanel.ID = this.ID + "_fe_panel";
            dialogPanel.CssClass = "ChartFontEditorTextPanel";
            dialogPanel.Style["WIDTH"] = "100%";
            dialogPanel.Style["HEIGHT"] = "100%";
            string val = dialogValue.Value;
            // Panel width is the control width minus 28 pixels, truncated to whole pixels. For
            // example, 100px gives 72.
            dialogPanel.Width = ((int)Width.Value) - 28;
            dialogPanel.Style["FONT-SIZE"] = "11px";
            dialogPanel.Style["FONT-FAMILY"] = "Arial";
            // Shows the serialized font text as typed, not a preview.
            dialogPanel.Controls.Add(new LiteralControl(val));
            // Create second table cell which holds browse button
            TableCell cell1 = new TableCell();
            row.Cells.Add(cell1);
            cell1.Width = new Unit(16, UnitType.Pixel);

            // Create button which is opening font editor dialog
            HtmlInputButton browseButton = new HtmlInputButton();
            browseButton.Style["WIDTH"] = "24px";
            browseButton.Style["HEIGHT"] = "100%";
            browseButton.Style["MARGIN-LEFT"] = "-1px";
            browseButton.ID = this.ID + "_fe_button";
            browseButton.Value = "...";
            // The disabled state is carried by the button because Render forces Enabled to true on
            // the table.
            browseButton.Disabled = !this.Enabled;
            browseButton.Attributes["class"] = "ChartFontEditorTextPanel";
            // Without a chart, no click handler is set and the button does nothing.
            if (_chart != null)
            {
                // The command is the prefix plus the command name, then "::", the client ID, "/"
                // and the hidden value read at click time.
                string jsString = string.Format("ChartCB.call(event,'{0}','{1}::{2}/' + document.getElementById('{2}Value').value)", _chart.UniqueID, ChartCallbackManager.CommandPrefix + ChartCommands.StringDecoder.Decode("ᓏᓗᓝᓍᓕᓐ"), this.ClientID);
                browseButton.Attributes["onClick"] = jsString;
            }
            // Append button to the table cell
            cell1.Controls.Add(browseButton);
        }

        /// <summary>
        /// Renders the control.
        /// </summary>
        /// <param name="writer">Object where the output is rendered.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            this.EnsureChildControls();
            bool enabled = this.Enabled;
            // Rendering with Enabled forced on keeps the disabled attribute off the outer table.
            // The original value is restored afterwards.
            this.Enabled = true;
            base.Render(writer);
            this.Enabled = enabled;
        }


        #endregion		
    }
}
