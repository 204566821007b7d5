/*
 * Renders a dropdown-style picker as a server control. The header is a fixed-width table that
 * shows the current image and text, with a "v" button. Below it sits a hidden, absolutely
 * positioned panel with one clickable div per item. Browser functions under DundasListBox handle
 * the pull-down, hover and click, and the current value sits in a hidden input whose ID is the
 * control ID plus "Value". Text, Value and the image URLs live in view state, while Items and
 * RightToLeft are plain fields. On postback LoadPostData copies the posted string into Value and
 * always returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace Dundas.Charting.WebControl.Ajax {
	/// <summary>
	/// Dropdown list control that can show a set of images for each value.
	/// </summary>
	[ToolboxData("<{0}:DundasImageListBox runat=server></{0}:DundasImageListBox>")]
	[DefaultProperty("Text")]
	class DundasImageListBox : WebControl, IPostBackDataHandler {
		/// <summary>
		/// Items are held only in this field, not in view state, so they must be filled on every
		/// request before child controls are built.
		/// </summary>
		List<DundasImageListBoxItem> _items = new List<DundasImageListBoxItem>();
		public DundasImageListBox()
			: base(HtmlTextWriterTag.Div) {
			// CreateChildControls derives inner widths from Width.Value whatever its unit, so this
			// default gives a 60 px text panel and a 98 px list panel.
			Width = new Unit(100, UnitType.Pixel);
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Text {
			get {
				// A missing entry reads as an empty string, so callers never get null here or from
				// the other view state properties.
				String s = (String)ViewState["Text"];
				return ((s == null) ? String.Empty : s);
			}

			set {
				ViewState["Text"] = value;
			}
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Value {
			get {
				String s = (String)ViewState["Value"];
				return ((s == null) ? String.Empty : s);
			}

			set {
				ViewState["Value"] = value;
			}
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public string ImageUrl {
			get {
				String s = (String)ViewState["ImageUrl"];
				return ((s == null) ? String.Empty : s);
			}

			set {
				ViewState["ImageUrl"] = value;
			}
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[Localizable(true)]
		public string DropDownImageUrl {
			get {
				String s = (String)ViewState["DropDownImageUrl"];
				return ((s == null) ? String.Empty : s);
			}

			set {
				ViewState["DropDownImageUrl"] = value;
			}
		}

		[Bindable(false)]
		[Category("Appearance")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public List<DundasImageListBoxItem> Items {
			get {
				return _items;
			}
		}

		bool rightToLeft = false;
		public bool RightToLeft {
			get { return rightToLeft; }
			set { rightToLeft = value; }
		}

		/// <summary>
		/// Text, Value, ImageUrl and Items are read once, when the children are built, so later
		/// changes to them do not reach the rendered markup.
		/// </summary>
		protected override void CreateChildControls() {
			base.CreateChildControls();
			Table  table = new Table();
			Controls.Add(table);
			table.Height = new Unit(18, UnitType.Pixel);
			table.CellPadding = 0;
			table.CellSpacing = 0;
			table.Width = Width;
			table.CssClass = "ds_pp_ctrlb";
			table.Style["margin-bottom"] = "1px";
			table.Style["padding"] = "0px";
			table.Style["white-space"] = "nowrap";
			table.Style["table-layout"] = "fixed";
			table.Attributes["onclick"] = "DundasListBox.pullDown(event,this);";

			TableRow row = new TableRow();
			table.Rows.Add(row);
			// The image cell exists only when ImageUrl is non-empty; otherwise the text cell
			// becomes the first cell in the row.
			if (ImageUrl != String.Empty) {
				Image image = AjaxUtils.CreateImage();
				image.ImageUrl = ImageUrl;
				image.Width = new Unit(16, UnitType.Pixel);
				image.Height = new Unit(16, UnitType.Pixel);
				image.CssClass = "ds_list_image";
				row.Cells.Add(new TableCell());
				// Count - 1 always addresses the cell just appended.
				row.Cells[row.Cells.Count - 1].Width = new Unit(20, UnitType.Pixel);
				row.Cells[row.Cells.Count - 1].VerticalAlign = VerticalAlign.Middle;
				row.Cells[row.Cells.Count - 1].HorizontalAlign = HorizontalAlign.Right;
				row.Cells[row.Cells.Count - 1].Controls.Add(image);
			}
			Panel panel = new Panel();
			panel.CssClass = "ds_list_text";
			panel.Controls.Add(new LiteralControl(Text));
			// Leaves 40 px for the two 20 px cells, so a Width of 150 px gives a 110 px text
			// panel.
			panel.Width = (int)Width.Value - 40;
			panel.Style["overflow-x"] = "hidden";
			row.Cells.Add(new TableCell()); 
			row.Cells[row.Cells.Count - 1].VerticalAlign = VerticalAlign.Middle; 
			row.Cells[row.Cells.Count - 1].Controls.Add(panel);
			row.Cells.Add(new TableCell()); 
			row.Cells[row.Cells.Count - 1].Width = new Unit(20, UnitType.Pixel);
			// add hidden value
			HtmlInputHidden control = new HtmlInputHidden();
			row.Cells[row.Cells.Count - 1].Controls.Add(control);
			// The ID is built by concatenation, so a null ID yields plain "Value".
			control.ID = this.ID + "Value";
			control.Value = this.Value;
			// add hidden tag
			HtmlInputHidden controlTag = new HtmlInputHidden();
			row.Cells[row.Cells.Count - 1].Controls.Add(controlTag);
			controlTag.ID = this.ID + "Tag";
			// Starts as "N"; any other value can only come from script in the browser.
			controlTag.Value = "N";
			// add button
			HtmlInputButton button = new HtmlInputButton();
			button.Style["width"] = "20px";
			button.Style["float"] = "right";
			button.Attributes["class"] = "ds_pr_pages";
			button.Value = "v";
			button.Disabled = !Enabled;
			button.Style["padding-left"] = "2px";
			button.Style["padding-right"] = "2px";
			row.Cells[row.Cells.Count - 1].Controls.Add(button);

			Panel listPanel = new Panel();
			Controls.Add(listPanel);
			listPanel.Width = (int)Width.Value - 2;
			// The panel starts hidden and sits above the page at z-index 1000; the DundasListBox
			// script shows it from the table's onclick.
			listPanel.Attributes["style"] = "position: absolute; z-index: 1000; display: none; overflow: auto; overflow-x: hidden; background-color: white;";
			listPanel.CssClass = "ds_pp_ctrlb";
			// add items
			bool find = false;
			foreach (DundasImageListBoxItem item in _items) {
				listPanel.Controls.Add(item.Content());
				// Uses ordinal string equality, so a value that differs only in case counts as not
				// found.
				if (item.Value == Value)
					find = true;
			}
			// add value and text if they is not found
			if (!find) {
				DundasImageListBoxItem item = new DundasImageListBoxItem(Text, Value, ImageUrl);
				listPanel.Controls.Add(item.Content());
			}
			// limit the list height
			if (listPanel.Controls.Count > 5) {
				listPanel.Style["height"] = "100px";
			}
			AjaxUtils.FixControlStyleToDialog(this);
		}
		protected override void Render(HtmlTextWriter output) {
			EnsureChildControls();
			if (rightToLeft) {
				// These style attributes are queued on the writer and land on the outer div opened
				// by base.Render.
				output.AddStyleAttribute(HtmlTextWriterStyle.Direction, "rtl");
				output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "right");
			}
			base.Render(output);
		}
	
		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection) {
			String newValue = postCollection[postDataKey];
			String oldValue = this.Value;
			// If the key is absent, newValue is null and Equals returns false, so Value becomes
			// null, which the getter then reads back as empty.
			if (!oldValue.Equals(newValue, StringComparison.Ordinal)) {
				this.Value = newValue;
				return false;
			}
			return false;
		}
		void IPostBackDataHandler.RaisePostDataChangedEvent() {
		}
	}

	class DundasImageListBoxItem {
		string _imageUrl = String.Empty;
		string _value = String.Empty;
		string _text = String.Empty;
		bool translated = false;
		public DundasImageListBoxItem() {
		}
		internal DundasImageListBoxItem(string text, string value, string imageUrl) {
			_text = text;
			_value = value;
			_imageUrl = imageUrl;
		}
		internal bool Translated {
			get { return translated; }
			set { translated = value; }
		}
		internal string ImageUrl {
			get {
				return _imageUrl;
			}

			set {
				_imageUrl = value;
			}
		}

		internal string Value {
			get {
				return _value;
			}

			set {
				_value = value;
			}
		}

		public string Text {
			get {
				return _text;
			}

			set {
				_text = value;
			}
		}
		/// <summary>
		/// Value goes into a hidden span for the client click handler, and both Value and Text are
		/// HTML-encoded; ImageUrl is inserted as given.
		/// </summary>
		internal LiteralControl Content() {
			string content = "<div class=\"ds_list_div\" " +
							 "onmouseover=\"DundasListBox.over(this);\" " +
							 "onmouseout=\"DundasListBox.out(this)\" " +
				             "onclick=\"DundasListBox.click(this);\">" +
							 string.Format("<img class=\"ds_list_image\" alt=\"\" src=\"{0}\" /><span style=\"display:none;\">{1}</span>",
							              this.ImageUrl, 
							              HttpUtility.HtmlEncode(this.Value)) +
							 string.Format("<span class=\"ds_list_text\">{0}</span></div>",
							              HttpUtility.HtmlEncode(this.Text));
			return new LiteralControl(content); 
		}
	}
}
