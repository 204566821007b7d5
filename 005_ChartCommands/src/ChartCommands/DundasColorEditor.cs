/*
 * Renders a color picker as a one-row table holding three parts: a hidden input with the current
 * color as "A,R,G,B" text, a swatch panel whose width shrinks with the color's alpha, and a "..."
 * button. The color and an optional value attribute live in view state, while the chart reference
 * sits only in a field. That field must be set before child controls are built, or the button gets
 * no click script. ParseColor and FormatColor convert between the text form and Color, mapping
 * fully transparent black back to Color.Empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	///		Color selector
	/// </summary>
	[
	DefaultProperty("Color"),
	ToolboxData("<{0}:DundasColorEditor runat=server width=\"100px\"></{0}:DundasColorEditor>")
	]
	internal class DundasColorEditor : WebControl
	{
		// Chart control
		private Chart	dclChart = null;

		#region Constructor

		/// <summary>
		/// Dundas ColorEditor constructor
		/// </summary>
		public DundasColorEditor() : base(HtmlTextWriterTag.Table)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Color property
		/// </summary>
		public Color Color
		{
			get
			{
				// A missing view state entry yields Color.Empty rather than any default color.
				if(ViewState["Color"] != null)
					return (Color)ViewState["Color"];
				else
					return Color.Empty;
			}
			set
			{
				ViewState["Color"] = value;
			}
		}
		
		/// <summary>
		/// ColorValue property
		/// </summary>
		public string ColorValue
		{
			get
			{
				// Stored under the "OnChange" key; when unset, the empty string tells
				// CreateChildControls to add no value attribute.
				if(ViewState["OnChange"] != null)
					return (string)ViewState["OnChange"];
				else
					return "";
			}
			set
			{
				ViewState["OnChange"] = value;
			}
		}

		/// <summary>
		/// Chart control
		/// </summary>
		public Chart Chart
		{
			get
			{
                return this.dclChart;
			}
			set
			{
                this.dclChart = value;
			}
		}

		#endregion

		#region Serialization

		#region ColorSerialize

		/// <summary>
		/// Converts string to color
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		internal static Color ParseColor(string point)
		{
			// A,R,G,B
			string[] cords = point.Split(',');

				// Create color
				if(cords.Length == 4)
				{
					// Each part must parse as an integer from 0 to 255; otherwise int.Parse or
					// Color.FromArgb throws instead of returning Empty.
					Color result = Color.FromArgb(
						int.Parse(cords[0]),
					int.Parse(cords[1]),
					int.Parse(cords[2]),
					int.Parse(cords[3]));
					// ToArgb of 0 means alpha and all channels are zero, so "0,0,0,0", which
					// FormatColor writes for Color.Empty, maps back to Empty.
					return (result.ToArgb() == 0)? Color.Empty:result;
				}

						// Any count other than four parts gives Color.Empty.
						return Color.Empty;

				}

				/// <summary>
				/// Converts the color structure back to a string type 
				/// </summary>
				/// <param name="color"></param>
				/// <returns></returns>
				internal static string FormatColor(Color color)
				{
					string data = "{0},{1},{2},{3}";

					return string.Format(data, color.A,
												color.R,
												color.G,
					color.B);
				}

			
				#endregion

				#endregion

				#region Methods

				/// <summary>
				/// Create child controls
				/// </summary>
				protected override void CreateChildControls()
				{
					base.CreateChildControls();

					#region Layout 

						// Set table layout
						this.Attributes["cellPadding"] = "0";
						this.Attributes["cellSpacing"] = "0";

						// Create row for control		
						TableRow row = new TableRow();
						this.Controls.Add(row);

						// Create cell for hidden field
						TableCell cell = new TableCell();
						row.Cells.Add(cell);
						
						// Create hidden box - contains color	
						HtmlInputHidden hiddenBox = new HtmlInputHidden();
						cell.Controls.Add (hiddenBox);
						hiddenBox.ID = this.ID + TDataNames.Color;
						if (this.ColorValue != String.Empty)
							hiddenBox.Attributes[TDataNames.Value] = this.ColorValue;	
						// Always written, even for Color.Empty, in the form ParseColor reads.
						hiddenBox.Value = FormatColor(this.Color);
							
						// Create color container
						Panel panel = new Panel();							
						cell.Controls.Add (panel);
						cell.CssClass = "DundasColorEditor_border";
						panel.ID = this.ID + TDataNames.Panel;

						// Color style
						int value = (int)(100d - this.Color.A / 2.55);				
						// Alpha 255 gives value 0, width 100% and height 1. Alpha 128 gives 100 -
						// 50.2, truncated to 49, so width is 51% and height is 0.51. Alpha 0 gives
						// width 0%.
						panel.Style["width"] = "" + (100f - value).ToString() + "%";
						panel.Style["height"] = (1f - value / 100f).ToString();
						panel.Style["font-size"] = "1px";
						panel.Style["line-height"] = "1px";
						panel.BackColor = this.Color;
						panel.CssClass = "DundasColorEditor_alpha";

						// Gives the panel content so the div is not empty, while the 1px font
						// keeps it from growing taller.
						panel.Controls.Add(new LiteralControl("&nbsp;"));
					
						// Create cell for picker
						TableCell cell2 = new TableCell();
						row.Cells.Add(cell2);
						cell2.Width = new Unit(16, UnitType.Pixel);
				
						// Create picker button
						HtmlInputButton buttonPicker = new HtmlInputButton();
						buttonPicker.Style[HtmlTextWriterStyle.Width]	= "100%";
						buttonPicker.Style["font-size"]					= "100%";
						buttonPicker.Style["line-height"]					= "100%";
						buttonPicker.ID			= this.ID + TDataNames.Picker;
						buttonPicker.Value		= "...";
						// Read here, before Render temporarily forces Enabled to true.
						buttonPicker.Disabled	= !this.Enabled;
						buttonPicker.Attributes["class"] = "DundasColorEditor_alpha";
						// Without a chart, the button gets no click handler.
						if (Chart != null)
						{
							// The script receives the chart's UniqueID, the prefixed callback
							// command name, and this editor's ClientID.
							string script = String.Format("return launchDundasColorPicker('{0}','{1}','{2}');",
								Chart.UniqueID,
								ChartCallbackManager.CommandPrefix + "extractclientid",
								ClientID);
							buttonPicker.Attributes[TDataNames.OnClick] = script;
						}
						cell2.Controls.Add(buttonPicker);

						
					#endregion

				}

				/// <summary>
				/// Rendering override
				/// </summary>
				/// <param name="writer"></param>
				protected override void Render(HtmlTextWriter writer)
				{
					// Child controls must exist before Enabled is changed, so the button's
					// Disabled reflects the real state.
					this.EnsureChildControls();
					bool oldEnabled = this.Enabled;

					// Forcing Enabled to true keeps base.Render from writing a disabled attribute
					// on the table; the original value is restored right after.
					this.Enabled = true;
					base.Render(writer);
					this.Enabled = oldEnabled;
				}

				#endregion
		
	}
}
