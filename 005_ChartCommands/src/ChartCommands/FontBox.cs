using System;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
    ///<superclass>System.Web.UI.UserControl</superclass> 
    internal class FontPickerBase : UserControl
    {
        protected System.Web.UI.WebControls.Label FamilyLabel;
        protected System.Web.UI.HtmlControls.HtmlSelect FamilySelect;
        protected System.Web.UI.HtmlControls.HtmlSelect SizeSelect;
        protected System.Web.UI.WebControls.Label SizeLabel;
        protected System.Web.UI.WebControls.Label StyleLabel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox BoldCheckBox;
        protected System.Web.UI.WebControls.Label BoldLabel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ItalicCheckBox;
        protected System.Web.UI.WebControls.Label ItalicLabel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox UnderlineCheckBox;
        protected System.Web.UI.WebControls.Label UnderlineLabel;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox StrikeoutCheckBox;
        protected System.Web.UI.HtmlControls.HtmlInputButton OkButton;
        protected System.Web.UI.HtmlControls.HtmlInputButton CancelButton;
        protected System.Web.UI.WebControls.Panel PreviewPanel;
    }
}                                                                                                                                                

namespace ChartCommands
{
    ///<superclass>ChartCommands.FontPickerBase</superclass> 
    internal class IFontDialogSettings : FontPickerBase
    {
        /// <summary>
        /// Title of the dialog, and whether the client shows a wait script while applying.
        /// </summary>
        internal string Title { get; set; }
        internal bool ApplyWaitScript { get; set; }

        #region Public fields

        /// <summary>
        /// Get or set the identifier used in the client callback.
        /// </summary>
        public string SampleText
        {
            get { 
                return (_sampleText);
            }
            set { 
                _sampleText = value;
            }
        }

        /// <summary>
        /// Property allows user to specify Text Diredtion
        /// </summary>
        public bool IsRightToLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Set or get current font value for the FontBox control.
        /// </summary>
        public Font SelectedFont
        {
            get
            {
                if (this.ViewState[StringDecoder.Decode("ᒭᓒᓊᓕᓘᓐᒯᓘᓗᓝ")] == null)
                {
                    // With nothing stored, every read builds a new 8-point default font. The
                    // default is not saved until the setter runs, and storing null brings it back.
                    return new Font(StringDecoder.Decode("ᒽᓊᓑᓘᓖᓊ"), 8);
                }

                return (Font)this.ViewState[StringDecoder.Decode("ᒭᓒᓊᓕᓘᓐᒯᓘᓗᓝ")];
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒭᓒᓊᓕᓘᓐᒯᓘᓗᓝ")] = value;
            }
        }

        /// <summary>
        /// Set or get the name of the font.
        /// </summary>
        public string SelectedFamilyName
        {
            get
            {
                if (this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")] == null)
                {
                    return string.Empty;
                }

                // Nothing shown here keeps this name in step with SelectedFont.
                return (string)this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")];
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒬᓘᓕᓘᓛᒮᓍᓒᓝᓘᓛᒲᒭ")] = value;
            }
        }

        /// <summary>
        /// Gett or set reference to charting control.
        /// </summary>
        public Chart PreviewChart
        {
            get
            {
                return this._previewChart;
            }
            set
            {
                _previewChart = value;
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Build the client startup script of the control
        /// </summary>
        /// <returns>Startup script</returns>
        internal string BuildStartupScript()
        {
            string id = PreviewPanel.ClientID;
            // Drops the last three characters of the panel's client ID to get a prefix for the
            // startup call. A client ID shorter than three characters makes Substring throw.
            id = id.Substring(0, id.Length - 3);
            string script = StringDecoder.Decode("ᓠᓒᓗᓍᓘᓠᒗ") + this.BuildClientCall(string.Empty) +
                StringDecoder.Decode("ᒉᒦᒉᓗᓎᓠᒉᒭᓞᓗᓍᓊᓜᒼᓎᓕᓎᓌᓝᒯᓘᓗᓝᒸᓋᓓᒑᒐ") + id + StringDecoder.Decode("ᒐᒒᒤ");
            return script;
        }

        /// <summary>
        /// Build a client call prefixed with the client ID of the control
        /// </summary>
        /// <param name="argument">Text appended to the call</param>
        /// <returns>Client call</returns>
        private string BuildClientCall(string argument)
        {
            // Prefixing with this control's ClientID keeps calls from several pickers on one page
            // apart.
            return this.ClientID + StringDecoder.Decode("ᒸᓋᓓ") + argument;
        }
        #endregion
        #region Event handlers

        /// <summary>
        /// Page load method.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        protected void HandleLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// OnPreRender event handler.
        /// </summary>
        /// <param name="e">Arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            // The Page is null when the control is not placed in a page, and then no script is
            // registered.
            if (this.Page != null)
            {
                ClientScriptManager scriptManager = this.Page.ClientScript;
                // The startup script is registered with the type and UniqueID-based key. A second
                // registration under the same type and key is ignored, and each instance gets its
                // own key.
                scriptManager.RegisterStartupScript(typeof(ColorPickerControl), this.UniqueID + StringDecoder.Decode("ᒸᓋᓓ"), this.BuildStartupScript(), true);
            }

            base.OnPreRender(e);
        }

        /// <summary>
        /// Render control.
        /// </summary>
        /// <param name="writer">HtmlTextWriter</param>
        protected override void Render(HtmlTextWriter writer)
        {
            // The family list is emptied first so that refilling it from the installed families on
            // each render adds no duplicates.
            this.FamilySelect.Items.Clear();
            // The font is read once because the getter may build a new default font on every call.
            Font font = this.SelectedFont;

            // Font name list
            foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
            {
                string lang = family.Name;
                if (this._previewChart != null)
                {
                    // Only the shown text is localized. The item value stays the installed family
                    // name, so the posted value can still be matched against the installed
                    // families.
                    lang = this._previewChart.UI.LocalizationManager.GetControlText(this.FamilySelect, family.Name);
                }
                ListItem item = new ListItem(lang, family.Name);
                // This is an exact, case-sensitive name match. If the stored font's family is not
                // installed, no family entry is selected.
                if (family.Name == font.FontFamily.Name)
                {
                    item.Selected = true;
                }
                this.FamilySelect.Items.Add(item);
            }

            // Styles
            this.BoldCheckBox.Checked = font.Bold;
            this.ItalicCheckBox.Checked = font.Italic;
            this.UnderlineCheckBox.Checked = font.Underline;
            this.StrikeoutCheckBox.Checked = font.Strikeout;

            // Size
            ListItem sizeItem = this.SizeSelect.Items.FindByText(((int)font.Size).ToString());
            if (sizeItem != null)
            {
                foreach (ListItem existingSizeItem in this.SizeSelect.Items)
                {
                    existingSizeItem.Selected = false;
                }
                sizeItem.Selected = true;
            }

            // Ok button
            this.OkButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = this.BuildClientCall(StringDecoder.Decode("ᒗᓊᓙᓙᓕᓢᒑᒐ") + this.SelectedFamilyName + StringDecoder.Decode("ᒐᒒᒤ"));
            // Cancel button
            this.CancelButton.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = this.BuildClientCall(StringDecoder.Decode("ᒗᓌᓕᓘᓜᓎᒑᒒᒤ"));

            ChartRenderingHelper.ApplyDefaultCssClass(this);

            // Right to left
            if (IsRightToLeft)
            {
                // These direction and alignment styles are only added when right-to-left is
                // requested.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Direction, StringDecoder.Decode("ᓛᓝᓕ"));
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, StringDecoder.Decode("ᓛᓒᓐᓑᓝ"));
            }

            // The base rendering runs last so that the selections and button attributes set above
            // are in the output.
            base.Render(writer);
        }
        #endregion

        /// <summary>
        /// Identifier used in the client callback.
        /// </summary>
        private string _sampleText = StringDecoder.Decode("ᒯᓘᓗᓝ");

        /// <summary>
        /// Reference to charting control.
        /// </summary>
        private Chart _previewChart;
    }
}
