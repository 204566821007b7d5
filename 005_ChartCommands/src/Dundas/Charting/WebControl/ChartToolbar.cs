/*
 * Renders a web-page toolbar for a Chart as a server control, either standing alone on the page
 * and linked by ChartID, or created inside a chart and placed absolutely over its image. The Chart
 * property resolves the chart lazily from the naming container and registers or unregisters the
 * toolbar with that chart's callback manager. CreateChildControls builds a nested table of left
 * frame, center and right frame cells, fills the center from the chart's toolbar items, and Render
 * emits it with a temporarily altered style. The rendering helpers also write context menus and
 * submenus as HTML tables whose cells call client script with encoded command strings.
 */
namespace Dundas.Charting.WebControl
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.IO;
	using System.Drawing.Imaging;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;
	using ChartCommands;
	using Dundas.Charting.WebControl.Ajax;
	using Rectangle = System.Drawing.Rectangle;
	using Image = System.Web.UI.WebControls.Image;

	/// <summary>
	/// Renders a toolbar for a Chart control.
	/// </summary>
	[
	ToolboxData("<{0}:ChartToolbar runat=\"server\" width=\"180px\" ></{0}:ChartToolbar>"),
	DisplayName("Dundas Chart Toolbar"),
	ToolboxBitmap(typeof(ChartToolbar), "ChartNETToolbar.ico"),
	Designer(typeof(ChartToolbarDesigner))
	]
	public class ChartToolbar : WebControl
	{
		#region Fields

		/// <summary>
		/// Cached chart; set directly by the internal constructor or through the Chart setter,
		/// which also maintains callback-manager registration.
		/// </summary>
		private Chart m_chart;
		/// <summary>
		/// True only for toolbars made by the internal constructor; it switches height, offsets,
		/// control IDs, frame images and absolute positioning to the embedded layout.
		/// </summary>
		private bool m_embeddedInChart = false;
		private string m_chartID = string.Empty;
		/// <summary>
		/// Inner table that holds the toolbar item cells; replaced on each CreateChildControls
		/// call.
		/// </summary>
		private Table m_table;
		/// <summary>
		/// Toolbar rectangle from the chart's toolbar settings; CreateChildControls uses it to
		/// position an embedded toolbar, and RefreshBounds or SetToolbarBounds replace it.
		/// </summary>
		private Rectangle m_toolbarBounds = Rectangle.Empty;
		private Hashtable m_cachedDropDowns = new Hashtable();
		#endregion Fields
		#region  Constructors and Destructors 

		/// <summary>
		/// Initializes a new instance of the ChartToolbar class
		/// without attaching a Chart.
		/// </summary>
		public ChartToolbar()
			: base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>
		/// Builds an embedded toolbar whose ID is derived from the chart's client ID, e.g. "Chart1"
		/// gives "Chart1ChartToolbar". The field is assigned directly, so the Chart setter's
		/// callback-manager registration does not run here.
		/// </summary>
		internal ChartToolbar(Chart chart)
			: this()
		{
			m_embeddedInChart = true;
			m_chart = chart;
			this.ID = chart.ClientID + "ChartToolbar";
			m_toolbarBounds = this.Chart.UI.Toolbar.ComputeBounds();
		}

		#endregion
		#region Properties
		/// <summary>
		/// Gets and sets the Chart control containing the toolbar.
		/// </summary>
		[
		Browsable(false),
		Description("The associated OlapChart control."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual Chart Chart
		{
			// Resolves the chart once, on first access with a usable ChartID; later reads return
			// the cached field. The "(none)" check skips the design-time placeholder returned by
			// ChartID.
			get
			{
				if (m_chart == null &&
					this.ChartID != string.Empty &&
					this.ChartID != "(none)" &&
					this.NamingContainer != null)
				{
					// Assigning through the property, not the field, so the found chart registers
					// this toolbar with its callback manager.
					this.Chart = (Chart)ChartRenderingHelper.FindControlOrField(this.NamingContainer, this.ChartID);

				}
				return m_chart;
			}
			set
			{
				// Unregister from the previous chart before switching, so a chart never keeps a
				// toolbar that no longer points at it.
				if (m_chart != null)
				{
					m_chart.CallbackManager.RemoveToolbar(this);
				}

				m_chart = value;

				if (m_chart != null)
				{
					m_chart.CallbackManager.AddToolbar(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the Chart control that is referenced 
		///	by this toolbar.
		/// </summary>
		/// <remarks>
		/// The Chart is resolved lazily from the naming container
		/// when the Chart property is accessed.
		/// </remarks>
		[TypeConverter(typeof(ChartIdConverter)),
		Description("The ID of the associated Chart control."),
		NotifyParentProperty(true)]
		public virtual string ChartID
		{
			get
			{
				// In design mode an empty ID is shown as "(none)" so the property grid has a
				// selectable value; ShouldSerializeChartID keeps that placeholder out of the
				// markup.
				if (m_chartID == string.Empty &&
					this.Site != null && this.Site.DesignMode)
				{
					return "(none)";
				}
				return m_chartID;
			}
			set
			{
				// Clearing the chart first unregisters the toolbar from the old chart, and the
				// read afterwards resolves and registers the chart for the new ID at once; a null
				// value is stored as an empty string, which leaves the chart unresolved.
				this.Chart = null;
				m_chartID = (value == null ? string.Empty : value);
				_ = this.Chart;
			}
		}


		/// <summary>
		/// Supports the .NET ShouldSerialize method, that optimizes serialization code generation.
		/// </summary>
		/// <returns></returns>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeChartID()
		{
			// Nothing is serialized for the design-time placeholder or for an empty ID, so only a
			// real chart reference is written.
			if (ChartID.Equals("(none)"))
			{
				return false;
			}
			if (ChartID.Length == 0)
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Hides the Height Property so it isn't persisted. This prevents
		/// serialization of auto-height settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public override Unit Height
		{
			get
			{
				// The height is always computed and the setter ignores assigned values: 24 when
				// embedded in a chart, otherwise a value picked by the effective skin style, e.g.
				// 60 for FrameThin2 or 32 for Simple, and 44 when no chart is resolved.
				if (this.Chart != null)
				{
					// If we are embedded in a chart, the borderSkinStyle is none 
					// and we are not in design mode we can calculate the exact height
					// otherwise we have to make a good guess based on the borderstyle
					// the developers uses
					if (m_embeddedInChart)
					{
						return new Unit(24);
					}
					string style = GetBorderSkinStyle().ToString();
					if (style.StartsWith("FrameThin2"))
					{
						return new Unit(60);
					}
					else if (style.StartsWith("FrameThin3"))
					{
						return new Unit(80);
					}
					else if (style.StartsWith("FrameTitle3"))
					{
						return new Unit(44);
					}
					else if (style.StartsWith("Simple"))
					{
						return new Unit(32);
					}
					else
					{
						return new Unit(40);
					}
				}
				else
				{
					return new Unit(44);
				}
			}

			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the color of the page to use in computing the
		/// interactive control look.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color), ""),
		NotifyParentProperty(true),
		Description("Page color"),
		Bindable(true),
		PersistenceMode(PersistenceMode.Attribute)]
		public Color PageColor
		{
			get
			{
				// Unset view-state entries read as Color.Empty, which the Get*Color helpers treat
				// as "fall back to the chart or a default".
				if (ViewState["PageColor"] == null)
				{
					return Color.Empty;
				}

				return (Color)ViewState["PageColor"];
			}
			set
			{
				ViewState["PageColor"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the frame border. 
		/// The color is only used when Frame skin style is being used.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(typeof(Color), ""),
		NotifyParentProperty(true),
		Description("Frame border color which applies only to FrameX styles"),
		Bindable(true),
		PersistenceMode(PersistenceMode.Attribute)]
		public Color FrameBorderColor
		{
			get
			{
				if (ViewState["FrameBorderColor"] == null)
				{
					return Color.Empty;
				}

				return (Color)ViewState["FrameBorderColor"];
			}
			set
			{
				ViewState["FrameBorderColor"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the border type for the Toolbar.
		/// </summary>
		/// <value>
		/// When set to <see cref="BorderSkinStyle.None"/>, the skin style
		/// of the chart's toolbar is used.
		/// </value>
		[Category("Appearance"),
		DefaultValue(BorderSkinStyle.None),
		NotifyParentProperty(true),
		Description("Gets or sets the toolbar border style.")]
		public virtual BorderSkinStyle BorderSkinStyle
		{
			get
			{
				// None here means "not set"; GetBorderSkinStyle then falls back to the chart's
				// toolbar skin.
				if (ViewState["BorderSkinStyle"] == null)
				{
					return BorderSkinStyle.None;
				}

				return (BorderSkinStyle)ViewState["BorderSkinStyle"];
			}
			set
			{
				ViewState["BorderSkinStyle"] = value;
			}
		}
		#endregion
		#region Toolbar bounds

		internal Rectangle GetToolbarBounds()
		{
			return m_toolbarBounds;
		}

		internal void SetToolbarBounds(Rectangle bounds)
		{
			m_toolbarBounds = bounds;
		}


		#endregion

		#region  Methods and Event Handlers 


		/// <summary>
		/// Gets the font for the Toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public override FontInfo Font
		{
			get
			{
				return base.Font;
			}
		}



		/// <summary>
		/// Gets and sets text color for the Toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the border style for the toolbar.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}

			set
			{
				base.BorderStyle = value;
			}
		}



		/// <summary>
		/// Gets the current callback manager associated with the chart.
		/// </summary>
		private ChartCallbackManager ChartCallbackManager
		{
			get
			{
				if (this.Chart != null)
				{
                    // Looked up as a service of the chart; null when there is no chart or the
                    // chart does not provide one, which GetDropDownImage uses to leave the arrow
                    // image without a URL.
                    return this.Chart.GetService(typeof(ChartCallbackManager)) as ChartCallbackManager;
				}
				return null;
			}
		}

        internal static ChartToolbar Create(Chart chart)
        {
            return new ChartToolbar(chart);
        }


		/// <summary>
		/// Notify control that it has been removed from the page.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnUnload(EventArgs e)
		{
			// Setting the chart to null unregisters the toolbar from the callback manager when the
			// page unloads; any exception from that is swallowed so unloading always reaches the
			// base handler.
			try
			{
				this.Chart = null;
			}
			catch
			{
			}
			base.OnUnload(e);
		}

		/// <summary>
		/// Notify control that it is initialized.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// Reading Chart here is what performs the lazy lookup and registration for a toolbar
			// linked by ChartID, before later page events need it.
			base.OnInit(e);

			// Resolve the chart so this control is registered with its callback manager.
			_ = this.Chart;

		}

		#endregion
		#region Helper methods
		/// <summary>
		/// Maps a skin style to a height in pixels by name prefix, with 40 for every other style
		/// including None. It differs from the Height getter for Simple, giving 30 rather than 32.
		/// </summary>
		internal static int GetStyleHeight(BorderSkinStyle skinStyle)
		{
			// The border is on top of the control so we have to add a number based on 
			// the border thickness
			string skin = skinStyle.ToString();

			if (skin.StartsWith("FrameThin2"))
			{
				return 60;
			}
			else if (skin.StartsWith("FrameThin3"))
			{
				return 80;
			}
			else if (skin.StartsWith("FrameTitle3"))
			{
				return 44;
			}
			else if (skin.StartsWith("Simple"))
			{
				return 30;
			}
			else
			{
				return 40; // For none as well
			}
		}

		/// <summary>
		/// Extra width for the left and right frame cells: 10 for the listed thin and title frame
		/// styles, -6 for None, 0 otherwise. For FrameThin1 the left cell becomes 20 + 10 = 30
		/// pixels and the right cell 26 + 10 = 36.
		/// </summary>
		internal static int GetFrameStyleOffset(BorderSkinStyle skinStyle)
		{
			// The border is on top of the control so we have to add a number 
			BorderSkinStyle[] styleArray = new BorderSkinStyle[] 
            {
				BorderSkinStyle.FrameThin1, BorderSkinStyle.FrameThin2, BorderSkinStyle.FrameThin4, BorderSkinStyle.FrameThin5,
				BorderSkinStyle.FrameTitle1, BorderSkinStyle.FrameTitle2, BorderSkinStyle.FrameTitle4, BorderSkinStyle.FrameTitle5
			};

			foreach (BorderSkinStyle frameStyle in styleArray)
			{
				if (frameStyle == skinStyle)
				{
					return 10;
				}
			}

			if (skinStyle == BorderSkinStyle.None)
			{
				return -6;
			}

			return 0;
		}

		/// <summary>
		/// Gets whether the border is rendered inside the HTML as part of the toolbar or as part of the image.
		/// </summary>
		/// <returns></returns>
		internal virtual bool ShouldRenderBorder()
		{
			// The border comes from the frame images only for a standalone toolbar with a real
			// skin; embedded toolbars and the None skin render without frame cells.
			if (m_embeddedInChart || this.GetBorderSkinStyle() == BorderSkinStyle.None)
			{
				return false;
			}

			return true;
		}

		internal virtual BorderSkinStyle GetBorderSkinStyle()
		{
			// Effective skin: the toolbar's own style, otherwise the chart toolbar's skin,
			// otherwise Emboss. A standalone toolbar with no chart therefore still draws a border.
			if (this.BorderSkinStyle != BorderSkinStyle.None)
			{
				return this.BorderSkinStyle;
			}
			else if (this.Chart != null)
			{
				return this.Chart.UI.Toolbar.BorderSkin.SkinStyle;
			}
			return BorderSkinStyle.Emboss;
		}

		private Color GetColorOrDefault(Color color, Color defaultColor)
		{
			if (color != Color.Empty)
			{
				return color;
			}
			return defaultColor;
		}

		private Color GetBackgroundColor()
		{
			if (this.Chart != null)
			{
				// Fallback chain: own BackColor, then the chart toolbar's back color, then the
				// chart's back color, then white.
				Color c = GetColorOrDefault(this.BackColor, this.Chart.UI.Toolbar.BackColor);
				if (c == Color.Empty)
				{
					c = this.Chart.BackColor;
				}
				return GetColorOrDefault(c, Color.White);
			}
			else
			{
				return GetColorOrDefault(this.BackColor, System.Drawing.Color.White);
			}

		}

		private Color GetBorderColor()
		{
			if (this.Chart != null)
			{
				return GetColorOrDefault(this.BorderColor, this.Chart.UI.Toolbar.BorderColor);
			}
			else
			{
				return GetColorOrDefault(this.BorderColor, System.Drawing.Color.MidnightBlue);
			}
		}

		private Color GetFrameBorderColor()
		{
			if (this.Chart != null)
			{
				return GetColorOrDefault(this.FrameBorderColor, this.Chart.UI.Toolbar.BorderSkin.FrameBackColor);
			}
			else
			{
				return GetColorOrDefault(this.FrameBorderColor, Color.Empty);
			}
		}


		private Color GetPageColor()
		{
			if (this.Chart != null)
			{
				Color pageColor = GetColorOrDefault(this.PageColor, this.Chart.UI.Toolbar.BorderSkin.PageColor);
				// Transparent is treated like unset here, so the frame images are drawn against a
				// real page color taken from the chart's border skin, or white.
				if (pageColor == Color.Empty || pageColor == Color.Transparent)
				{
					pageColor = this.Chart.BorderSkin.PageColor;
				}
				return GetColorOrDefault(pageColor, Color.White);
			}
			else
			{
				return GetColorOrDefault(this.PageColor, System.Drawing.Color.White);
			}

		}

		private int GetBorderWidth()
		{
			// Only pixel units are honored; a width such as "2px" gives 2, while "2em" or an unset
			// width falls back to the chart toolbar's border width, or 1 without a chart.
			if (!this.BorderWidth.Equals(Unit.Empty) &&
				this.BorderWidth.Type == UnitType.Pixel)
			{
				return (int)this.BorderWidth.Value;
			}
			else if (this.Chart != null)
			{
				return this.Chart.UI.Toolbar.BorderWidth;
			}
			else
			{
				return 1;
			}
		}

		internal virtual int GetTopOffset()
		{
			// Vertical offset for the item table inside the frame images. Embedded toolbars only
			// shift Simple up by 1. Standalone, the FrameThin2 and FrameThin3 checks must come
			// before the general FrameThin prefix, which gives 7 for the other thin frames.
			string skin = this.GetBorderSkinStyle().ToString();

			// The border is on top of the control so we have to add a number based on 
			// the border thickness
			if (m_embeddedInChart)
			{
				// If we are embedded in a chart, the borderSkinStyle is none 
				// and we are not in design mode we can calculate the exact height
				// otherwise we have to make a good guess based on the borderstyle
				// the developers uses
				if (skin.StartsWith("Simple"))
				{
					return -1;
				}
				else if (skin.StartsWith("FrameTitle"))
				{
					return 0;
				}
				else if (skin.StartsWith("FrameThin"))
				{
					return 0;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				if (skin.StartsWith("FrameThin2"))
				{
					return 17;
				}
				else if (skin.StartsWith("FrameThin3"))
				{
					return 38;
				}
				else if (skin.StartsWith("FrameTitle3"))
				{
					return 8;
				}
				else if (skin.StartsWith("FrameThin"))
				{
					return 7;
				}
				else if (skin.StartsWith("Simple"))
				{
					return 2;
				}
				else
				{
					return 6; // For none as well
				}

			}

		}

		private string GetResourcePath()
		{
			// Returns the directory part of the chart's ImageUrl, or an empty string when no chart
			// is resolved.
			string path = string.Empty;
			if (this.Chart != null)
			{
				path = Path.GetDirectoryName(this.Chart.ImageUrl);
			}
			return path;

		}

		internal TableCell CreateCell(bool renderLine)
		{
			TableCell returnCell = new TableCell();
			returnCell.Wrap = false;

			// Menu cells use the menu hover script and a 1px font with 2px height so the cell
			// itself adds no height beyond its content; toolbar button cells use the button hover
			// script.
			if (renderLine)
			{
				returnCell.Attributes["onmouseover"] = "_ch_tbMenuOver(this);";
				returnCell.Attributes["onmouseout"] = "_ch_tbMenuOut(this);";
				returnCell.Style["font-size"] = "1px";
				returnCell.Height = new Unit(2);
				returnCell.CssClass = "ChartButtonInternalHover";
			}
			else
			{
				returnCell.Attributes["onmouseover"] = "_ch_tbOver(this);";
				returnCell.Attributes["onmouseout"] = "_ch_tbOut(this);";
				returnCell.CssClass = "ChartButtonInternal";
			}
			return returnCell;
		}

		internal virtual Image GetDropDownImage()
		{
			Image dropImage = ChartRenderingHelper.CreateEmptyImage();
			if (this.ChartCallbackManager != null)
			{
				dropImage.ImageUrl = ChartHttpHandler.GetHandlerURL("drop.arrow.down.png", this.Chart);
			}
			return dropImage;
		}

		internal void ApplyDisabledState(WebControl control, bool isCellControl)
		{
			// Besides restyling, the hover handlers are blanked on the cell or its parent cell so
			// a disabled button does not light up on mouse-over.
			ChartRenderingHelper.ToggleWebControlStyle(control, isCellControl);

			if (isCellControl && control.Parent is TableCell)
			{
				((TableCell)control.Parent).Attributes["onmouseover"] = "";
				((TableCell)control.Parent).Attributes["onmouseout"] = "";
			}
			if (isCellControl && control is TableCell)
			{
				((TableCell)control).Attributes["onmouseover"] = "";
				((TableCell)control).Attributes["onmouseout"] = "";
			}
		}

		internal virtual string GetDropDownCallback(string command)
		{
			// Builds a client call that asks the chart, by its UniqueID, to show a drop-down menu
			// for the prefixed command string.
			return string.Format("_ch_show_menu('{0}','{1}');", this.Chart.UniqueID,
	ChartCallbackManager.CommandPrefix + CallbackArgument.ParameterSeparator + command.Replace(CallbackArgument.ParameterDelimDelim, CallbackArgument.ParameterDelimDelim));
		}

		internal string GetCommandCallback(string command)
		{
			return string.Format("_ch_show_menu('{0}','{1}');", this.Chart.UniqueID,
				ChartCallbackManager.CommandPrefix + CallbackArgument.ParameterSeparator + command.Replace(CallbackArgument.ParameterDelimDelim, CallbackArgument.ParameterDelimDelim));
		}


		internal virtual string GetPageCallback(string command)
		{
			string invokeType = string.Empty;
			// Print commands are shown as a page and PrintPreview commands as a window; for any
			// other command the invoke type stays empty.
			if (command.StartsWith(ChartCommandType.Print.ToString() + CallbackArgument.CommandBodySeperator))
			{
				invokeType = "ShowPage";
			}
			if (command.StartsWith(ChartCommandType.PrintPreview.ToString() + CallbackArgument.CommandBodySeperator))
			{
				invokeType = "ShowWindow";
			}

			return string.Format("_ch_show_page('{0}','{1}','{2}');", this.Chart.UniqueID,
				ChartCallbackManager.CommandPrefix + CallbackArgument.ParameterSeparator + command.Replace(CallbackArgument.ParameterDelimDelim, CallbackArgument.ParameterDelimDelim),
				invokeType);
		}

		internal virtual string GetPostBackEventReference(string command)
		{
			// Without a chart there is nothing to call back, so the link is an inert script URL.
			if (this.Chart != null)
			{
				return this.Chart.CallbackManager.GetPrefixedCallbackReference(CallbackArgument.DefaultBegin, command);
			}
			return "javascript:void(0)";
		}

		internal virtual string CreateCommandStub(string commandName, string commandParams, bool dropDown, System.Drawing.Point clickPoint)
		{
			// Encodes name, drop-down flag, click point and parameters into one string, e.g.
			// "Zoom", false and point (5,7) give "Zoom", sep, "False", sep, "5,7", delimiter, then
			// the parameters.
			return string.Format("{0}" + CallbackArgument.CommandBodySeperator + "{1}" + CallbackArgument.CommandBodySeperator + "{2},{3}" + CallbackArgument.ParameterDelimDelim + "{4}", commandName, dropDown, clickPoint.X, clickPoint.Y, commandParams);
		}

		internal void RefreshBounds()
		{
			if (this.Chart != null)
			{
				// Recomputes the bounds from the chart's current toolbar settings; without a chart
				// the old bounds are kept.
				m_toolbarBounds = this.Chart.UI.Toolbar.ComputeBounds();
			}
		}

		private WebControl RenderCommandControl(TableRow innerRow, CommandUIItem uiItem, System.Drawing.Point clickPoint)
		{
			Command command = uiItem.Command;

			TableCell cell = CreateCell(false);
			innerRow.Cells.Add(cell);

			cell.ID = GetCommandControlID(command);

			Image image = ChartRenderingHelper.CreateEmptyImage();
			cell.Controls.Add(image);
			image.Width = 16;
			image.Height = 16;

			image.ToolTip = command.Description;
			image.ImageUrl = ChartHttpHandler.GetHandlerURL(command);

			if (this.Enabled)
			{
				// The plain callback is the default click action; it is replaced by the drop-down
				// callback when the command has subcommands, or otherwise by the page callback for
				// page-style commands such as printing.
				cell.Attributes["onclick"] = GetPostBackEventReference(CreateCommandStub(command.Name, uiItem.Parameters, false, clickPoint));

				if (command.SubCommands.Count > 0)
				{
					Image dropImage = GetDropDownImage();
					cell.Controls.Add(dropImage);
					cell.Attributes["onclick"] = GetDropDownCallback(CreateCommandStub(command.Name, uiItem.Parameters, true, clickPoint));
				}
				else if (command.GetCommandHandler() is PageCallbackCommand)
				{
					cell.Attributes["onclick"] = GetPageCallback(CreateCommandStub(command.Name, uiItem.Parameters, false, clickPoint));
				}

				// Enabled and toggled state are evaluated with no hit-test result, since toolbar
				// buttons are not tied to a chart element.
				if (!command.IsEnabled(null, uiItem.Parameters))
				{
					ApplyDisabledState(cell, true);
				}
				if (command.IsToggled(null, uiItem.Parameters))
				{
					cell.CssClass = "ChartButtonInternalClicked";
				}

			}
			else
			{
				// When the whole toolbar is disabled, no click handler is attached and each button
				// is shown disabled.
				ApplyDisabledState(cell, true);
			}
			return image;

		}

		private string GetCommandControlID(Command command)
		{
			// Standalone IDs use the toolbar's ID; embedded ones use the chart's client ID, e.g.
			// "Chart1_Zoom" rather than "Chart1ChartToolbar_Zoom".
			if (!m_embeddedInChart)
			{
				return this.ID + "_" + command.Name;
			}
			else
			{
				return this.Chart.ClientID + "_" + command.Name;
			}
		}

		private Image CreateTwoTableCellsSeperator()
		{
			// Returns a floating separator-line image; AddItemTable uses it as the marker next to
			// items that have children.
			Image lineImage = ChartRenderingHelper.CreateEmptyImage();
			lineImage.ImageUrl = ChartHttpHandler.GetHandlerURL("seperator.line.gif", this.Chart);
			lineImage.Style["float"] = "left";
			return lineImage;
		}

		internal void AddSeparatorImage(TableRow parentRow)
		{
			TableCell lineCell = new TableCell();
			parentRow.Cells.Add(lineCell);
			Image imageSeperator = ChartRenderingHelper.CreateEmptyImage();
			imageSeperator.ImageUrl = ChartHttpHandler.GetHandlerURL("seperator.line.gif", this.Chart);
			// Padding depends on the browser name reported by the request; without an HTTP context
			// a fixed padding is used.
			if (Context != null)
			{
				if (Context.Request.Browser.Browser == "IE")
				{
					imageSeperator.Style["padding-right"] = "1px;padding-right:2px";
				}
				else
				{
					imageSeperator.Style["padding-left"] = "1px";
					imageSeperator.Style["padding-right"] = "1px";
				}
			}
			else
			{
				imageSeperator.Style["padding-left"] = "1px";
				imageSeperator.Style["padding-right"] = "1px;padding-right:2px";
			}
			lineCell.Controls.Add(imageSeperator);
		}

		private void AddBlankHorizontalSeperatorRow(TableRow parentRow)
		{
			TableCell lineCell = new TableCell(); parentRow.Cells.Add(lineCell);
			lineCell.Height = new Unit(1);
			lineCell.BackColor = Color.LightGray;
			lineCell.Wrap = false;
		}

		private void AddBlankHorizontalSeperatorRowNoColor(TableRow parentRow)
		{
			TableCell lineCell = new TableCell(); parentRow.Cells.Add(lineCell);
			lineCell.Height = new Unit(1);
			lineCell.Wrap = false;
		}


		internal void AddSpacerCell(TableRow parentRow)
		{
			TableCell lineCell = new TableCell();
			parentRow.Cells.Add(lineCell);
			lineCell.Width = new Unit(4);
		}

        /// <summary>
        /// Returns the left, center and right frame image URLs in that order. Embedded toolbars get
        /// three empty strings; without a chart the built-in frame images are used when a page
        /// exists.
        /// </summary>
        protected internal virtual string[] GetToolbarFrames()
        {
            if (this.m_embeddedInChart)
            {
                return new string[] { string.Empty, string.Empty, string.Empty };
            }

            if (this.Chart == null)
            {
                if (this.Page != null)
                {

                    return new string[]
                    {
					    this.Page.ClientScript.GetWebResourceUrl(typeof(ChartToolbar),"Dundas.Charting.WebControl.graphics.toolbar.background.LeftFrame.gif"),
					    this.Page.ClientScript.GetWebResourceUrl(typeof(ChartToolbar),"Dundas.Charting.WebControl.graphics.toolbar.background.CenterFrame.gif"),
					    this.Page.ClientScript.GetWebResourceUrl(typeof(ChartToolbar),"Dundas.Charting.WebControl.graphics.toolbar.background.RightFrame.gif")
				    };
                }
                return new string[] { string.Empty, string.Empty, string.Empty };
            }

            Color bkgColor = GetBackgroundColor();
            Color borderColor = GetBorderColor();
            Color pageColor = GetPageColor();
            Color frameBorderColor = GetFrameBorderColor();
            // Height comes from the computed Height property, so the generated frame images match
            // the table height set in CreateChildControls.
            int height = (int)this.Height.Value;
            int borderWidth = GetBorderWidth();

            BorderSkinStyle skinStyle = GetBorderSkinStyle();
            // The three URLs differ only in the last character, which selects the left, center or
            // right piece of the frame.
            string lframe = ChartHttpHandler.GetToolbarHandlerURL(this.Chart, bkgColor, borderColor, pageColor, frameBorderColor, height, borderWidth, skinStyle, 'l');
            string cframe = ChartHttpHandler.GetToolbarHandlerURL(this.Chart, bkgColor, borderColor, pageColor, frameBorderColor, height, borderWidth, skinStyle, 'c');
            string rframe = ChartHttpHandler.GetToolbarHandlerURL(this.Chart, bkgColor, borderColor, pageColor, frameBorderColor, height, borderWidth, skinStyle, 'r');

            return new string[] { lframe, cframe, rframe };
        }

		internal void AddImageControl(WebControl parentControl, string imageUrl, string labelText, string toolTip, bool isToggled)
		{
			// Adds a bare 16x16 icon with a tooltip; table-style menus use it, and the label and
			// toggle arguments do not change the output.
			Image contentImage = ChartRenderingHelper.CreateEmptyImage();
			contentImage.ImageUrl = imageUrl;
			contentImage.ToolTip = toolTip;
			contentImage.Width = 16;
			contentImage.Height = 16;
			parentControl.Controls.Add(contentImage);
		}

		/// <summary>
		/// Pads every row of the parent's table to at least two cells so that all rows keep the
		/// same column count, then returns the second cell of the row that holds parentControl.
		/// Returns null when parentControl is not a table cell; otherwise the cell must sit in a
		/// row inside a table.
		/// </summary>
		internal WebControl EnsureSecondCell(WebControl parentControl)
		{
			if (parentControl is TableCell)
			{
				TableRow addToRow = ((TableCell)parentControl).Parent as TableRow;
				Table parentTable = addToRow.Parent as Table;

				foreach (TableRow row in parentTable.Rows)
				{
					if (row.Cells.Count < 2)
					{
						row.Cells.Add(new TableCell());
					}
				}
				return addToRow.Cells[1];
			}
			return null;
		}
		internal void AddItemTable(WebControl parentControl, string imageUrl, string labelText, string toolTip, bool isToggled, bool hasChildren)
		{
			// Each menu entry is its own floating table of icon and optional label, so an arrow
			// marker can float beside it in the same cell.
			Table t = new Table();
			t.Style["float"] = "left";
			parentControl.Controls.Add(t);
			t.CellPadding = 0;
			t.CellSpacing = 0;

			TableRow contentRow1 = new TableRow();
			t.Rows.Add(contentRow1);

			TableCell contentCell1 = new TableCell();
			contentRow1.Cells.Add(contentCell1);


			Image contentImage1 = ChartRenderingHelper.CreateEmptyImage();
			contentImage1.ImageUrl = imageUrl;
			contentImage1.ToolTip = toolTip;
			contentImage1.Width = 16;
			contentImage1.Height = 16;
			contentCell1.Controls.Add(contentImage1);

			// Add a cell with the label text
			if (labelText != string.Empty)
			{
				TableCell contentCell2 = new TableCell();
				contentRow1.Cells.Add(contentCell2);
				contentCell2.CssClass = "ChartToolbarLabel";
				// The label is padded with three non-breaking spaces on each side and does not
				// wrap.
				contentCell2.Text = "&nbsp;&nbsp;&nbsp;" + labelText + "&nbsp;&nbsp;&nbsp;";
				contentCell2.Wrap = false;
			}

			// Add the drop-down arrow
			if (hasChildren)
			{
				// Items with children get the separator-line image, sized 8x16, placed next to the
				// item table rather than inside it.
				Image dropDownArrow = CreateTwoTableCellsSeperator();
				dropDownArrow.Style["float"] = "left";
				dropDownArrow.Width = new Unit(8);
				dropDownArrow.Height = new Unit(16);
				parentControl.Controls.Add(dropDownArrow);
			}
		}
		#region Rendering logic
		/// <summary>
		/// Renders the chart's context menu for a right-click point and returns whether anything
		/// was written. An empty point gives no hit-test result and a click on the toolbar itself
		/// is ignored; both return false.
		/// </summary>
		internal bool RenderContextMenu(HtmlTextWriter writer, Point clickPoint)
		{
			HitTestResult result = null;
			if (!clickPoint.IsEmpty)
			{
				result = m_chart.HitTest(clickPoint.X, clickPoint.Y);
			}
			if (result != null && result.Object != m_chart.UI.Toolbar)
			{
				// Copy the context menu items
				List<CommandUIItem> uiItems = this.CommandCollectionToArrayList(m_chart.UI.ContextMenu.Items);
				CreateSeperatorStrips(uiItems, result);
				return RenderMenuItems(writer, uiItems, false, clickPoint, result, string.Empty);
			}
			return false;
		}

		/// <summary>
		/// Renders the subcommands of a command as a popup, in grid layout when the command's popup
		/// style is Table. An empty click point still renders, with a null hit-test result.
		/// </summary>
		internal bool RenderSubMenu(HtmlTextWriter writer, Command command, Point clickPoint, string parentKey)
		{
			// Copy the sub commands
			HitTestResult result = null;
			if (!clickPoint.IsEmpty)
			{
				result = m_chart.HitTest(clickPoint.X, clickPoint.Y);
			}

			List<CommandUIItem> uiItems = this.CommandCollectionToArrayList(command.SubCommands);
			CreateSeperatorStrips(uiItems, result);
			return RenderMenuItems(writer, uiItems, command.PopupStyle == CommandPopupStyle.Table, clickPoint, result, parentKey);
		}

		/// <summary>
		/// Writes the menu as one bordered table and returns true only if at least one row was
		/// produced. An empty list writes nothing.
		/// </summary>
		internal bool RenderMenuItems(HtmlTextWriter writer, List<CommandUIItem> uiItems, bool isTable, Point clickPoint, HitTestResult result, string parentKey)
		{
			bool commandsRendered = false;
			if (uiItems.Count > 0)
			{
				Table commandHolder = new Table();
				commandHolder.BorderWidth = new Unit(1);
				commandHolder.BorderColor = this.GetBorderColor();
				commandHolder.BorderStyle = BorderStyle.Solid;
				commandHolder.Style[HtmlTextWriterStyle.Padding] = "3px";

				Size tableSize = Size.Empty;
				if (!isTable)
				{
					// Non-grid menus also get a right border drawn with the drop-shadow image.
					commandHolder.Style["background-color"] = ChartRenderingHelper.ColorToString(System.Drawing.Color.White) + "; border-right:" + ChartHttpHandler.GetHandlerURL("drop.shadow.right.gif", (Chart)null) + " 3px repeat-y bottom right;";
				}
				else
				{
					commandHolder.Style["background-color"] = ChartRenderingHelper.ColorToString(System.Drawing.Color.White);
				}

				if (isTable)
				{
					// In grid mode the first command decides the layout; its Height is used as the
					// number of cells per row, e.g. 7 items with a height of 3 give rows of 3, 3
					// and 1.
					tableSize = uiItems[0].Command.CalculateSize(uiItems.Count);
				}

				TableRow row = null;
				for (int i = 0; i < uiItems.Count; i++)
				{
					CommandUIItem uiItem = uiItems[i];
					Command command = uiItem.Command;

					if (command.CommandType != ChartCommandType.Separator && command.CommandType != ChartCommandType.Spacer)
					{
						// Grid mode starts a new row only when the current one is full; list mode
						// puts every item in its own row.
						if (row == null || (isTable && row.Cells.Count >= tableSize.Height))
						{
							row = new TableRow();
							commandHolder.Rows.Add(row);
						}
						else if (!isTable)
						{
							row = new TableRow();
							commandHolder.Rows.Add(row);
						}


						TableCell cell = CreateCell(true); row.Cells.Add(cell);

						string image = ChartHttpHandler.GetHandlerURL(command);
						// User-defined commands whose text starts with this marker show the named
						// chart type's icon instead of the command image.
						string embeddedImage = "Internal:Image=";
						if (command.Text.StartsWith(embeddedImage) && command.CommandType == ChartCommandType.UserDefined)
						{
							image = this.GetCharttypeImageReference(command.Text.Remove(0, embeddedImage.Length), 16, 16);
						}

						bool isToggled = command.IsToggled(result, uiItem.Parameters);
						// The side marker is drawn only for more than one subcommand and never
						// inside a "_1_" menu, while a click opens a submenu as soon as there is
						// one subcommand.
						bool hasChildren = command.SubCommands.Count > 1 && !parentKey.StartsWith("_1_");

						if (isTable)
						{
							this.AddImageControl(cell, image, command.Text, command.Description, isToggled);
						}
						else
						{
							this.AddItemTable(cell, image, command.Text, command.Description, isToggled, hasChildren);
						}



						if (parentKey.StartsWith("_1_"))
						{
							// For a "_1_" parent key, the rest of the key is the parent command
							// name, and the click invokes it directly with this item's name and
							// text as the chosen value.
							string cmdName = parentKey.Substring(3);
							cell.Attributes["onclick"] = "_ch_invoke('"
								+ cmdName
								+ CallbackArgument.ParameterDelimDelim + CallbackArgument.ParameterSeparator
								+ command.Name
								+ CallbackArgument.CommandBodySeperator
								+ command.Text + CallbackArgument.ParameterDelimDelim + "');";
						}
						else if (command.SubCommands.Count > 0)
						{
							cell.Attributes["onclick"] = GetCommandCallback(CreateCommandStub(command.Name, uiItem.Parameters, true, clickPoint));
						}
						else
						{
							cell.Attributes["onclick"] = GetPostBackEventReference(CreateCommandStub(command.Name, uiItem.Parameters, false, clickPoint));

							// Test for print command
							if (command.GetCommandHandler() is PageCallbackCommand)
							{
								cell.Attributes["onclick"] = GetPageCallback(CreateCommandStub(command.Name, uiItem.Parameters, false, clickPoint));
							}
						}
						if (isToggled)
						{
							// Toggled menu cells get the clicked style in place of the hover style
							// set by CreateCell.
							cell.CssClass = "ChartButtonInternalClickedInternal";
						}

						cell.Wrap = false;
					}
					else if (command.CommandType == ChartCommandType.Separator)
					{
						// A separator becomes a 1px light-gray row, except when it is the last
						// item.
						if (i < uiItems.Count - 1)
						{
							row = new TableRow();
							commandHolder.Rows.Add(row);
							this.AddBlankHorizontalSeperatorRow(row);
						}
					}
				}

				if (commandHolder.Rows.Count > 0)
				{
					commandHolder.RenderControl(writer);
					commandsRendered = true;
				}

			}
			return commandsRendered;
		}

		/// <summary>
		/// Filters the list in place for the given hit-test result. An item stays only if it is
		/// visible, enabled, not a spacer, applies to the hit element by mask and is enabled for
		/// it; a separator that directly follows another kept separator is dropped.
		/// </summary>
		private void CreateSeperatorStrips(List<CommandUIItem> uiItems, object hitTestResult)
		{
			// Describes which chart elements were hit, so each command's mask can be checked
			// against them.
			ObjectInfo previewUI = ObjectInfo.Get(hitTestResult, m_chart);
			List<CommandUIItem> removeItems = new List<CommandUIItem>();
			Command command = null;
			Command previousCommand = null;
			bool isRemoved = false;
			foreach (CommandUIItem uiItem in uiItems)
			{
				isRemoved = false;
				command = uiItem.Command;
				if (command != null && command.Visible && command.Enabled &&
					command.CommandType != ChartCommandType.Spacer &&
					previewUI.HasElementOf(command.GetMask()) &&
					command.IsEnabled(hitTestResult, uiItem.Parameters))
				{
					// Only kept items update previousCommand, so two separators with filtered-out
					// items between them still count as adjacent.
					if (previousCommand != null && previousCommand.CommandType == command.CommandType)
					{
						isRemoved = (command.CommandType != ChartCommandType.Separator);
					}
					else
					{
						isRemoved = true;
					}
					previousCommand = command;
				}
				if (!isRemoved)
				{
					removeItems.Add(uiItem);
				}
			}

			// We have to keep track of the commands to remove in the second pass because we can't change 
			// the uiItem array when we are iterating through it
			foreach (CommandUIItem uiItem in removeItems)
			{
				uiItems.Remove(uiItem);
			}

			// Remove first and last
			if (uiItems.Count > 0)
			{
				Command lastCommand = uiItems[uiItems.Count - 1].Command;
				if (lastCommand != null)
				{
					if (lastCommand.CommandType == ChartCommandType.Separator ||
						lastCommand.CommandType == ChartCommandType.Spacer)
					{
						uiItems.RemoveAt(uiItems.Count - 1);
					}
				}
				if (uiItems.Count > 0)
				{
					Command firstCommand = uiItems[0].Command;
					if (firstCommand != null)
					{
						if (firstCommand.CommandType == ChartCommandType.Separator ||
							firstCommand.CommandType == ChartCommandType.Spacer)
						{
							uiItems.RemoveAt(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Both overloads copy into a new list that later filtering may shorten without touching
		/// the source collection.
		/// </summary>
		private List<CommandUIItem> CommandCollectionToArrayList(CommandUIItemCollection commands)
		{
			List<CommandUIItem> uiItems = new List<CommandUIItem>();
			foreach (CommandUIItem command in commands)
			{
				uiItems.Add(command);
			}
			return uiItems;
		}

		private List<CommandUIItem> CommandCollectionToArrayList(CommandCollection commands)
		{
			List<CommandUIItem> uiItems = new List<CommandUIItem>();
			foreach (Command command in commands)
			{
                // Only the command is set on the wrapper; subcommands have no parameters of their
                // own here.
                CommandUIItem item = new CommandUIItem();
                item.Command = command;
				uiItems.Add(item);
			}
			return uiItems;
		}

		private string GetToolbarImageReference(string url)
		{
			// In the designer a local file path is turned into a file URL with forward slashes;
			// otherwise the URL is resolved relative to the control.
			if (this.DesignMode && File.Exists(url))
			{
				return "file://" + url.Replace(@"\", "/");
			}
			return this.ResolveClientUrl(url);
		}
		#endregion

		#region Rendering the toolbar
		internal virtual void PopulateToolbarItems(TableRow innerRow)
		{
			// Without a resolved chart no items are added, and CreateChildControls then inserts a
			// placeholder cell.
			if (this.Chart != null)
			{
				Command cmd;
				foreach (CommandUIItem command in this.Chart.UI.Toolbar.Items)
				{
                    cmd = command.Command;
					if (cmd != null && cmd.Visible)
					{
						if (cmd.CommandType == ChartCommandType.Separator)
						{
							AddSeparatorImage(innerRow);
						}
						else if (cmd.CommandType == ChartCommandType.Spacer)
						{
							AddSpacerCell(innerRow);
						}
						else
						{
							// Toolbar buttons have no click point, so Point.Empty is encoded into
							// their command strings.
							RenderCommandControl(innerRow, command, System.Drawing.Point.Empty);
						}
					}
				}
			}
		}
		/// <summary>
		/// Extension points for derived toolbars; controls added to the cell are shown in a
		/// separate cell before or after the items.
		/// </summary>
		internal virtual void PopulateAdornmentsAtBegining(TableCell centerCell)
		{
		}
		internal virtual void PopulateAdornmentsAtEnd(TableCell centerCell)
		{
		}
		internal virtual bool IsTransparent()
		{
			// Transparent frame images, using the alpha filter below, are only chosen in design
			// mode.
			return this.DesignMode;
		}
		#endregion

		#region CreateChildControls
		/// <summary>
		/// Called by the ASP.NET page framework to notify server controls 
		/// that use composition-based implementation to create any child 
		/// controls they contain in preparation for posting back or rendering.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Rebuilt from scratch each time so repeated calls, such as in design mode, do not
			// duplicate the layout.
			Controls.Clear();

			// An embedded toolbar may have no page of its own yet, so scripts and styles are
			// registered on the chart's page instead.
			Page thePage = (this.Page == null && this.Chart != null ? this.Chart.Page : this.Page);

			if (thePage != null && this.Chart != null)
			{
				ChartRenderingHelper.RegisterStyleScript(thePage, ChartHttpHandler.GetHandlerURL("toolbar.js", this.Chart));
				ChartRenderingHelper.RegisterStyleScript(thePage, ChartHttpHandler.GetHandlerURL("jsolap.js", this.Chart));
				ChartRenderingHelper.RegisterStartupScriptBlock(thePage, ChartHttpHandler.GetHandlerURL("chartimage.css", this.Chart));
			}

			// Layout of the single row: optional left frame cell, optional left adornment, the
			// master cell holding the item table, optional right adornment, then the optional
			// right frame cell.
			Table masterTable = new Table();
			masterTable.EnableViewState = false;
			Controls.Add(masterTable);

			TableRow row = new TableRow();
			masterTable.Controls.Add(row);
			masterTable.CellPadding = 0;
			masterTable.CellSpacing = 0;

			masterTable.Height = this.Height;
			masterTable.Width = this.Width;

			int borderWidth = 1;
			bool noBorder = this.ShouldRenderBorder() == false;

			// Embedded toolbars are placed absolutely at the stored bounds, shifted by the chart's
			// border skin offset, and take the bounds' width.
			if (m_embeddedInChart && this.Chart != null)
			{
                Rectangle bounds = m_toolbarBounds;
				Point location = bounds.Location;
				location.Offset(ChartRenderingHelper.GetBorderSkinOffsetY(this.GetBorderSkinStyle()));
				this.Width = bounds.Width;
				this.Style["position"] = "absolute";
				this.Style["top"] = location.Y.ToString() + "px";
				this.Style["left"] = location.X.ToString() + "px";
			}

			string[] frames = this.GetToolbarFrames();
			// The borderSkinStyle offset is used to align items within the toolbar.
			int borderSkinStyleOffset = GetFrameStyleOffset(GetBorderSkinStyle());

			// Add left frame
			if (!noBorder)
			{
				TableCell cell1 = new TableCell();
				// For the None skin the offset is -6, giving a left cell of 14 pixels.
				cell1.Width = new Unit(20 + borderSkinStyleOffset);
				if (ChartRenderingHelper.SupportsModernRendering() && this.IsTransparent())
				{
					cell1.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("-ms-filter:\"progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}',sizingmethod='crop')\";background-image:none", this.GetToolbarImageReference(frames[0]));
				}
				else
				{
					cell1.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("url({0})", this.GetToolbarImageReference(frames[0]));
				}
				// A 1px-high image of the same width keeps the cell from collapsing to less than
				// its set width.
				cell1.Text = string.Format("<img alt=\"\" height=\"1px\" width=\"{0}px\"/>", 20 + borderSkinStyleOffset);
				// 20 = space for edge images + spaces around the toolbar | + 6 = space within toolbar            
				row.Cells.Add(cell1);

			}

			// Add master cell to table (the center cell are contained within the master cell)
			TableCell masterCell = new TableCell();
			if (!noBorder)
			{
				if (ChartRenderingHelper.SupportsModernRendering() && this.IsTransparent())
				{
					masterCell.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("-ms-filter:\"progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}',sizingmethod='crop')\";background-image:none", this.GetToolbarImageReference(frames[1]));
				}
				else
				{
					masterCell.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("url({0})", this.GetToolbarImageReference(frames[1]));
					masterCell.Style["background-repeat"] = "no-repeat";
				}
			}
			masterCell.Wrap = false;
			masterCell.VerticalAlign = VerticalAlign.Top;


			// Create a row within the central table that encapsulates all the toolbar iems
			m_table = new Table();
			if (!m_embeddedInChart)
			{
				// Standalone toolbars push the items down inside the frame, e.g. FrameThin2 gives
				// 17 + 1 = 18px.
				m_table.Style["margin-top"] = (GetTopOffset() + borderWidth).ToString() + "px";
			}
			// Add some border
			m_table.CellPadding = 1;
			m_table.CellSpacing = 1;

			TableRow innerRow = new TableRow();

			// Add adornments on the far left
			TableCell adornmentLeft = new TableCell();
			PopulateAdornmentsAtBegining(adornmentLeft);

			// Add any content in adornments
			if (adornmentLeft.Controls.Count > 0)
			{
				if (!noBorder)
				{
					if (ChartRenderingHelper.SupportsModernRendering() && this.IsTransparent())
					{
						adornmentLeft.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("-ms-filter:\"progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}',sizingmethod='crop')\";background-image:none", this.GetToolbarImageReference(frames[1]));
					}
					else
					{
						adornmentLeft.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("url({0})", this.GetToolbarImageReference(frames[1]));
						adornmentLeft.Style["background-repeat"] = "no-repeat";
					}
				}

				adornmentLeft.VerticalAlign = VerticalAlign.Top;
				adornmentLeft.HorizontalAlign = HorizontalAlign.Left;
				adornmentLeft.Style["margin-top"] = GetTopOffset().ToString() + "px";

				row.Cells.Add(adornmentLeft);

				// The left adornment gets a separator at the start of the item row to divide it
				// from the buttons.
				adornmentLeft.Width = new Unit(10);

				// Add seperator to make it more readable
				AddSeparatorImage(innerRow);

			}

			// Add the center cell
			row.Cells.Add(masterCell);

			// Seal first row and add to table
			masterCell.Controls.Add(m_table);
			// The row is added to the table before it is filled, so item cells join a row that is
			// already in the control tree.
			m_table.Rows.Add(innerRow);

			PopulateToolbarItems(innerRow);

			// Always add at least one cell as a template for toolbar rendering
			if (innerRow.Cells.Count == 0)
			{
				TableCell cell = new TableCell();
				cell.Controls.Add(new LiteralControl("&nbsp;"));
				innerRow.Cells.Add(cell);
			}

			TableCell adornmentRight = new TableCell();
			PopulateAdornmentsAtEnd(adornmentRight);

			// Add any content in adornments
			if (adornmentRight.Controls.Count > 0)
			{
				this.AddSeparatorImage(innerRow);

				if (!noBorder)
				{
					if (ChartRenderingHelper.SupportsModernRendering() && this.IsTransparent())
					{
						adornmentRight.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("-ms-filter:\"progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}',sizingmethod='crop')\";background-image:none", this.GetToolbarImageReference(frames[1]));
					}
					else
					{
						adornmentRight.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("url({0})", this.GetToolbarImageReference(frames[1]));
						adornmentRight.Style["background-repeat"] = "no-repeat";
					}
				}

				adornmentRight.VerticalAlign = VerticalAlign.Top;
				adornmentRight.HorizontalAlign = HorizontalAlign.Left;
				adornmentRight.Style["margin-top"] = GetTopOffset().ToString() + "px";

				row.Cells.Add(adornmentRight);

				// With a right adornment the master cell is set to 10 units wide, so the center
				// cell no longer takes its default width.
				masterCell.Width = new Unit(10);
			}


			if (!noBorder)
			{
				TableCell cel = new TableCell();
				// The right cell is 6 pixels wider than the left, e.g. 36 pixels for FrameThin1.
				cel.Width = new Unit(26 + borderSkinStyleOffset);
				if (ChartRenderingHelper.SupportsModernRendering() && this.IsTransparent())
				{
					cel.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("-ms-filter:\"progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}',sizingmethod='crop')\";background-image:none", this.GetToolbarImageReference(frames[2]));
				}
				else
				{
					cel.Style[HtmlTextWriterStyle.BackgroundImage] = string.Format("url({0})", this.GetToolbarImageReference(frames[2]));
				}
				// 26 = 20 + space for edge image + additional 6 for right edge
				cel.Text = string.Format("<img alt=\"\" height=\"1px\" width=\"{0}px\"/>", 26 + borderSkinStyleOffset);
				row.Cells.Add(cel);
			}

			if (!this.DesignMode)
			{
				// Outside the designer the toolbar is shown in its other style when no chart is
				// resolved.
				ChartRenderingHelper.ToggleWebControlStyle(this, this.Chart == null);
			}


		}
		#endregion
		/// <summary>
		/// Handles the Load event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// Only forwards to the base handler.
			base.OnLoad(e);
		}
		/// <summary>
		/// Draws the control to the specified HTML writer.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Ensure child controls are created
			if (this.DesignMode)
			{
				// The designer rebuilds the children on every render so property changes show at
				// once; at run time they are built only once.
				Controls.Clear();
				CreateChildControls();
			}
			else
			{
				this.EnsureChildControls();
			}

			// We need to sabotage render method to get things right
			Style savedStyle = new Style();
			// The control style is saved and restored in the finally block, so the changes below
			// affect only this render and not later renders or view state.
			savedStyle.CopyFrom(this.ControlStyle);
			try
			{
				// Pushes the computed height into the base property, which the Height override
				// otherwise never stores.
				base.Height = this.Height;

				// When the frame images draw the border, the control's own colors and border are
				// cleared so they are not drawn twice.
				if (ShouldRenderBorder())
				{
					BackColor = Color.Empty;
					BorderColor = Color.Empty;
					BorderStyle = BorderStyle.NotSet;
					BorderWidth = Unit.Empty;
					ForeColor = Color.Empty;
				}

				// We don't what borders or fonts when rendering the toolbar
				Style["font-family"] = "Arial";
				Style["white-space"] = "nowrap";


				base.Render(writer);
			}
			finally
			{
				this.ControlStyle.CopyFrom(savedStyle);
			}
		}
		private string GetCharttypeImageReference(string chartType, int width, int height)
		{
			// Fetches the chart type from the chart's registry, scales its image to the requested
			// size, and serves it as a BMP through the HTTP handler. The bitmap is disposed after
			// saving; the stream stays open until the handler URL has been built.
			ChartTypes.ChartTypeRegistry creg = (ChartTypes.ChartTypeRegistry)this.Chart.GetService(typeof(ChartTypes.ChartTypeRegistry));
			ChartTypes.IChartType ct = creg.GetChartType(chartType);

			Bitmap image = new Bitmap(ct.GetImage(creg), width, height);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				image.Save(memoryStream, ImageFormat.Bmp);
				image.Dispose();

				return ChartHttpHandler.GetHandlerURL(this.Chart, memoryStream, ChartImageType.Bmp, chartType);
			}
		}
	}
	#endregion
}
