/*
 * Renders a custom drop-down: a one-row table with the current image, the current text and a
 * button, followed by a panel that holds one control per entry in Items. Text, Value and ImageUrl
 * are kept in view state. Items and RightToLeft are plain fields, so they must be filled again on
 * every request. The current Value travels in a hidden input whose ID is the control's ID plus a
 * suffix, and LoadPostData reads it back under the matching key to update Value on postback.
 * Render makes sure CreateChildControls has run before any markup is written.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace ChartCommands
{
    /// <summary>
    /// Drop down list box showing items with images.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:DundasImageListBox runat=server></{0}:DundasImageListBox>")]
    internal class SelectListControl : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// The localization the list takes its texts from.
        /// </summary>
        internal Dundas.Charting.WebControl.SourceCode.Ajax.LocalizationManager Resources { get; set; }

        #region Properties

        /// <summary>
        /// Displayed text.
        /// </summary>
        public string Text
        {
            get
            {
                // A missing or null entry reads as an empty string, so the getter never returns
                // null. Value and ImageUrl follow the same rule, which lets CreateChildControls
                // compare ImageUrl against string.Empty.
                string s = (string)this.ViewState[StringDecoder.Decode("ᒽᓎᓡᓝ")];
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒽᓎᓡᓝ")] = value;
            }
        }

        /// <summary>
        /// Stored value.
        /// </summary>
        public string Value
        {
            get
            {
                // LoadPostData can store null here when the posted field is absent; even then,
                // this getter returns an empty string.
                string s = (string)this.ViewState[StringDecoder.Decode("ᒿᓊᓕᓞᓎ")];
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒿᓊᓕᓞᓎ")] = value;
            }
        }

        /// <summary>
        /// Picture file (relative).
        /// </summary>
        public string ImageUrl
        {
            get
            {
                string s = (string)this.ViewState[StringDecoder.Decode("ᒲᓖᓊᓐᓎᒾᓛᓕ")];
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒲᓖᓊᓐᓎᒾᓛᓕ")] = value;
            }
        }

        /// <summary>
        /// Drop down picture file (relative).
        /// </summary>
        public string DropDownImageUrl
        {
            get
            {
                string s = (string)this.ViewState[StringDecoder.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒲᓖᓊᓐᓎᒾᓛᓕ")];
                if (s != null)
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                this.ViewState[StringDecoder.Decode("ᒭᓛᓘᓙᒭᓘᓠᓗᒲᓖᓊᓐᓎᒾᓛᓕ")] = value;
            }
        }

        /// <summary>
        /// Item list (inner).
        /// </summary>
        public List<ImageLinkItem> Items
        {
            get
            {
                // Returns the live list, so callers add entries to it directly. The list is not
                // saved in view state and starts empty on each request.
                return this.items;
            }
        }

        /// <summary>
        /// Whether or not to render right to left.
        /// </summary>
        public bool RightToLeft
        {
            // Backed by a plain field rather than view state, so it must be set on every request
            // to affect Render.
            get
            {
                return this.rightToLeft;
            }
            set
            {
                this.rightToLeft = value;
            }
        }

        // Member variables
        bool rightToLeft = false;
        /// <summary>
        /// Entries reach the markup only through CreateChildControls, so they have to be added
        /// before the child controls are built.
        /// </summary>
        List<ImageLinkItem> items = new List<ImageLinkItem>();

        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SelectListControl()
            : base(HtmlTextWriterTag.Div)
        {
            // Sets a default width of 100px. The inner table copies this width, and the text and
            // item panels are sized by subtracting from its numeric value.
            Width = new Unit(100, UnitType.Pixel);
        }

        #endregion
        #region CreateChildControls

        /// <summary>
        /// Called to create control.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Create Control table
            Table contentTable = new Table();
            // The table is added as the first child, so it renders above the item panel that is
            // added later.
            this.Controls.Add(contentTable);
            contentTable.Height = new Unit(18, UnitType.Pixel);
            contentTable.CellPadding = 0;
            contentTable.CellSpacing = 0;
            contentTable.Width = this.Width;
            contentTable.CssClass = StringDecoder.Decode("ᓍᓜᓈᓙᓙᓈᓌᓝᓛᓕᓋ");
            contentTable.Style[StringDecoder.Decode("ᓖᓊᓛᓐᓒᓗᒖᓋᓘᓝᓝᓘᓖ")] = StringDecoder.Decode("ᒚᓙᓡ");
            contentTable.Style[StringDecoder.Decode("ᓙᓊᓍᓍᓒᓗᓐ")] = StringDecoder.Decode("ᒙᓙᓡ");
            contentTable.Style[StringDecoder.Decode("ᓠᓑᓒᓝᓎᒖᓜᓙᓊᓌᓎ")] = StringDecoder.Decode("ᓗᓘᓠᓛᓊᓙ");
            contentTable.Style[StringDecoder.Decode("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ")] = StringDecoder.Decode("ᓏᓒᓡᓎᓍ");
            contentTable.Attributes[StringDecoder.Decode("ᓘᓗᓌᓕᓒᓌᓔ")] = StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒵᓒᓜᓝᒫᓘᓡᒗᓙᓞᓕᓕᒭᓘᓠᓗᒑᓎᓟᓎᓗᓝᒕᓝᓑᓒᓜᒒᒤ");

            // Create row
            TableRow row = new TableRow();
            contentTable.Rows.Add(row);

            // Add image
            if (this.ImageUrl != string.Empty)
            {
                // The image cell exists only when ImageUrl is set. Without it, the text cell
                // becomes the first cell in the row.
                Image img = ChartRenderingHelper.CreateEmptyImage();
                img.ImageUrl = this.ImageUrl;
                img.Width = new Unit(16, UnitType.Pixel);
                img.Height = new Unit(16, UnitType.Pixel);
                img.CssClass = StringDecoder.Decode("ᓍᓜᓈᓕᓒᓜᓝᓈᓒᓖᓊᓐᓎ");

                row.Cells.Add(new TableCell());
                // Each Cells[Count - 1] refers to the cell that was just added to the row.
                row.Cells[row.Cells.Count - 1].Width = new Unit(20, UnitType.Pixel);
                row.Cells[row.Cells.Count - 1].VerticalAlign = VerticalAlign.Middle;
                row.Cells[row.Cells.Count - 1].HorizontalAlign = HorizontalAlign.Right;
                row.Cells[row.Cells.Count - 1].Controls.Add(img);
            }

            // Create text panel
            Panel textPanel = new Panel();
            textPanel.CssClass = StringDecoder.Decode("ᓍᓜᓈᓕᓒᓜᓝᓈᓝᓎᓡᓝ");
            textPanel.Controls.Add(new LiteralControl(this.Text));
            // Leaves 40px for the image and button cells, which are 20px each; the default width
            // of 100 gives a 60px text panel. The cast treats Width.Value as a pixel count
            // whatever its unit type.
            textPanel.Width = (int)this.Width.Value - 40;
            textPanel.Style[StringDecoder.Decode("ᓘᓟᓎᓛᓏᓕᓘᓠᒖᓡ")] = StringDecoder.Decode("ᓑᓒᓍᓍᓎᓗ");

            // Add panel
            row.Cells.Add(new TableCell());
            row.Cells[row.Cells.Count - 1].VerticalAlign = VerticalAlign.Middle;
            row.Cells[row.Cells.Count - 1].Controls.Add(textPanel);

            // Add Button
            row.Cells.Add(new TableCell());
            row.Cells[row.Cells.Count - 1].Width = new Unit(20, UnitType.Pixel);

            // Create hidden field that stores the value
            HtmlInputHidden hidden = new HtmlInputHidden();
            row.Cells[row.Cells.Count - 1].Controls.Add(hidden);
            // The suffix is the same decoded string that LoadPostData appends to postDataKey. This
            // control does not implement INamingContainer, so the field's posted name is this
            // control's UniqueID plus the suffix, which is exactly the key LoadPostData looks up.
            hidden.ID = this.ID + StringDecoder.Decode("ᒿᓊᓕᓞᓎ");
            // Writes the current Value into the page, so a postback returns it unchanged unless
            // the field is altered in the browser.
            hidden.Value = this.Value;

            // Add button hidden
            HtmlInputHidden buttonHidden = new HtmlInputHidden();
            row.Cells[row.Cells.Count - 1].Controls.Add(buttonHidden);
            // A second hidden field with its own suffix and a fixed starting value. No code in
            // this class reads it back.
            buttonHidden.ID = this.ID + StringDecoder.Decode("ᒽᓊᓐ");
            buttonHidden.Value = StringDecoder.Decode("ᒷ");

            // Create drop down button
            HtmlInputButton dropDownButton = new HtmlInputButton();
            dropDownButton.Style[StringDecoder.Decode("ᓠᓒᓍᓝᓑ")] = StringDecoder.Decode("ᒛᒙᓙᓡ");
            dropDownButton.Style[StringDecoder.Decode("ᓏᓕᓘᓊᓝ")] = StringDecoder.Decode("ᓛᓒᓐᓑᓝ");
            dropDownButton.Attributes[StringDecoder.Decode("ᓌᓕᓊᓜᓜ")] = StringDecoder.Decode("ᓍᓜᓈᓙᓛᓈᓙᓊᓐᓎᓜ");
            dropDownButton.Value = StringDecoder.Decode("ᓟ");
            // The drop-down button is disabled whenever the control's Enabled is false.
            dropDownButton.Disabled = !this.Enabled;
            dropDownButton.Style[StringDecoder.Decode("ᓙᓊᓍᓍᓒᓗᓐᒖᓕᓎᓏᓝ")] = StringDecoder.Decode("ᒛᓙᓡ");
            dropDownButton.Style[StringDecoder.Decode("ᓙᓊᓍᓍᓒᓗᓐᒖᓛᓒᓐᓑᓝ")] = StringDecoder.Decode("ᒛᓙᓡ");

            // Add button
            row.Cells[row.Cells.Count - 1].Controls.Add(dropDownButton);

            // Create item panel
            Panel itemPanel = new Panel();
            this.Controls.Add(itemPanel);
            // The item panel is two pixels narrower than the control; with the default width it is
            // 98px wide.
            itemPanel.Width = (int)this.Width.Value - 2;

            // Set item panel style
            itemPanel.Attributes[StringDecoder.Decode("ᓜᓝᓢᓕᓎ")] = StringDecoder.Decode("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᒉᓊᓋᓜᓘᓕᓞᓝᓎᒤᒉᓣᒖᓒᓗᓍᓎᓡᒣᒉᒚᒙᒙᒙᒤᒉᓍᓒᓜᓙᓕᓊᓢᒣᒉᓗᓘᓗᓎᒤᒉᓘᓟᓎᓛᓏᓕᓘᓠᒣᒉᓊᓞᓝᓘᒤᒉᓘᓟᓎᓛᓏᓕᓘᓠᒖᓡᒣᒉᓑᓒᓍᓍᓎᓗᒤᒉᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᒉᓠᓑᓒᓝᓎᒤ");
            itemPanel.CssClass = StringDecoder.Decode("ᓍᓜᓈᓙᓙᓈᓌᓝᓛᓕᓋ");

            // If item is not accounted for, show it as an extra entry
            bool found = false;

            // Add items
            foreach (ImageLinkItem item in this.items)
            {

                // Each entry contributes exactly one child control, so the height check below
                // effectively counts entries, including any extra entry added for an unmatched
                // Value.
                itemPanel.Controls.Add(item.ToLiteralControl());

                // String equality with Value decides whether the current selection already appears
                // among the listed entries.
                if (item.Value == this.Value)
                {
                    found = true;
                }
            }

            // If entry has not been accounted for in list items, add it
            if (!found)
            {
                // Builds an entry from Text, Value and ImageUrl so the current selection is listed
                // even when Items does not contain it. With an empty Items list, for example, the
                // panel holds just this single entry.
                ImageLinkItem currentItem = new ImageLinkItem(this.Text, this.Value, this.ImageUrl);
                itemPanel.Controls.Add(currentItem.ToLiteralControl());
            }

            // Limit list height
            if (itemPanel.Controls.Count > 5)
            {
                // More than five children caps the panel height. For example, five items plus an
                // unmatched current entry make six children and trigger the cap.
                itemPanel.Style[StringDecoder.Decode("ᓑᓎᓒᓐᓑᓝ")] = StringDecoder.Decode("ᒚᒙᒙᓙᓡ");
            }
            // Every build gives the control and its children the default CSS classes.
            ChartRenderingHelper.ApplyDefaultCssClass(this);
        }

        #endregion
        #region Render

        /// <summary>
        /// Called to render control.
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // Build control hierarchy
            this.EnsureChildControls();

            // Reverse render direction
            if (this.rightToLeft)
            {
                // Style attributes added to the writer here attach to the next begin tag, which is
                // the control's own div written by base.Render. The whole control therefore takes
                // the direction and alignment.
                output.AddStyleAttribute(HtmlTextWriterStyle.Direction, StringDecoder.Decode("ᓛᓝᓕ"));
                output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, StringDecoder.Decode("ᓛᓒᓐᓑᓝ"));
            }

            // Call base render. Child controls will render.
            base.Render(output);
        }

        #endregion
        #region IPostBackDataHandler Implementation

        /// <summary>
        /// Old value check
        /// </summary>
        /// <param name="postDataKey">Post back data key.</param>
        /// <param name="postCollection">Post back collection.</param>
        /// <returns>Always false; no change event is raised.</returns>
        bool System.Web.UI.IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // If the posted field is missing, newValue is null. Equals then returns false and
            // Value is set to null, which its getter turns into an empty string.
            string oldValue = this.Value;
            string newValue = postCollection[postDataKey + StringDecoder.Decode("ᒿᓊᓕᓞᓎ")];

            if (!oldValue.Equals(newValue, StringComparison.Ordinal))
            {
                // Value is updated before PreRender, so the hidden field and the found check in
                // the rebuild use the posted value.
                this.Value = newValue;
                return false;
            }

            return false;
        }

        /// <summary>
        /// IPostBackDataHandler interface
        /// </summary>
        void System.Web.UI.IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        #endregion

    }
}
