/*
 * Renders a color picker dialog for a chart web control: a table of 142 color entries,
 * alpha/red/green/blue text boxes and a sample swatch, all inside a sized div. The selected color
 * is kept in view state. During Render, BuildColorTable marks the row whose ARGB matches that
 * color, and SetControlColor copies its channels into the text boxes and the swatch. Every client
 * interaction goes through one script object whose name is the ClientID plus "Obj". OnPreRender
 * registers the script that creates this object, and Render wires row clicks, text box events and
 * both buttons to its methods. GetControlColor reads the edited channels back as a Color.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;

#endregion

namespace Dundas.Charting.WebControl.Ajax
{
	/// <summary>
	/// Color selector dialog control.
	/// </summary>
	internal class ColorSelectorDlgClassControl : ColorSelectorDlgClass
	{
		#region Fields

		/// <summary>
		/// Render hands this chart to each of the four channel text boxes.
		/// </summary>
		private Chart chart = null;
		/// <summary>
		///  Color Selector Dialog Caption. e.g. "Select Color"
		/// </summary>
		private string caption = "Select color";
		/// <summary>
		/// Dialog control width
		/// </summary>
		private Unit width = Unit.Parse( "350px" );

		#endregion // Fields

		#region Properties

		[Browsable( false )]
		[DefaultValue( "Select color" )]
		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		[Browsable( true )]
		[DefaultValue( typeof( System.Drawing.Color ), "" )]
		public System.Drawing.Color Color
		{
			get
			{
				// Stored in view state, so the color survives postbacks; when nothing has been
				// stored yet, the property reads as Color.Empty.
				if ( this.ViewState["Color"] == null )
					return System.Drawing.Color.Empty;

				return (System.Drawing.Color)this.ViewState["Color"];
			}
			set
			{
				this.ViewState["Color"] = value;
			}
		}

		[Browsable( false )]
		[DefaultValue( "" )]
		public string ColorEditorID
		{
			get
			{
				// Render passes this value to the client apply call on the OK button; when it is
				// unset, the call receives an empty string.
				if ( this.ViewState["ColorEditorID"] == null )
					return string.Empty;

				return (string)this.ViewState["ColorEditorID"];
			}
			set
			{
				this.ViewState["ColorEditorID"] = value;
			}
		}

		[Browsable( false )]
        public Chart Chart
        {
            get { return this.chart; }
            set { this.chart = value; }
        }

		#endregion // Properties

		#region Methods

        /// <summary>
        /// Builds the statement that creates the client object as a global variable. For a ClientID
        /// of "dlg1" it produces window.dlg1Obj = new ...('dlg1');, and that variable name is the
        /// prefix getObjID puts on every event handler.
        /// </summary>
        internal string GetInitialzeScript()
        {
            return "window." + 
                getObjID(string.Empty) + 
                " = new DundasColorSelectObj('" + 
                this.ClientID + 
                "');";
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Registers the script only when the control sits on a page. The key is UniqueID plus
            // "Obj", so each instance registers once, and the final true makes ASP.NET wrap the
            // statement in script tags.
            if( this.Page != null )
            {
                ClientScriptManager manager = this.Page.ClientScript;
                manager.RegisterStartupScript(
                    typeof(ColorSelectorDlgClassControl),
                    this.UniqueID + "Obj",
                    this.GetInitialzeScript(),
                    true);
            }

            base.OnPreRender(e);
        }

		/// <summary>
		/// Prefixes a client call with the object variable name. For example, ClientID "dlg1" and
		/// ".close();" give "dlg1Obj.close();".
		/// </summary>
		private string getObjID( string method )
		{
			return this.ClientID + "Obj" + method;
		}

        /// <summary>
        /// Returns the known color with the same ARGB value as the given color,
        /// or the given color itself if there is none.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private Color GetBestColor(Color color)
        {
            // Linear search over the shared table; the first entry with equal ARGB wins. Aqua and
            // Cyan share an ARGB value, so an Aqua input returns Cyan (index 91), and Fuchsia
            // returns Magenta for the same reason.
            Color[] colors = GetColors();
            int val = color.ToArgb();
            for (int i = 0; i < colors.Length; i++)
            {
                Color clr = colors[i];
                if (clr.ToArgb() == val)
                    return colors[i];
            }

            return color;
        }
        
        /// <summary>
        /// Built lazily on the first read of Items and then kept for the life of this instance.
        /// </summary>
        private List<ColorItem> items = null;
	    /// <summary>
	    /// Items for the known colors listed in the dialog.
	    /// </summary>
	    public List<ColorItem> Items
	    {
	        get
	        {
                // Wraps each entry of the shared color table in a ColorItem, in table order.
                if (this.items == null)
                {
                    this.items = new List<ColorItem>();
                    foreach (Color clr in GetColors())
                            this.items.Add(new ColorItem(clr));
                }
	            return this.items;
	        }
	    }

	    /// <summary>
	    /// When set, Render adds direction:rtl to the wrapper div's inline style.
	    /// </summary>
	    private bool rightToLeft = false;
	    public bool RightToLeft
	    {
	        get
	        {
	            return this.rightToLeft;
	        }
	        set
	        {
	            this.rightToLeft = value;
	        }
	    }

	    public Unit Width
	    {
	        get
	        {
	            return this.width;
	        }
	        set
	        {
	            this.width = value;
	        }
	    }
	    
	    
		#region Fields

		/// <summary>
		/// Static cache shared by all instances; GetColors fills it on its first call.
		/// </summary>
		private static Color[] knownColors = null;

		#endregion // Fields

		#region ColorSelectorDlgClass Members

		static Color[] GetColors()
		{
			// Later calls return the same array, so the entries are built once per application
			// domain rather than once per request.
			if( knownColors != null )
				return knownColors;

			Color[] colors = new Color[142];
			// Index 0 is Color.Empty and index 1 is Transparent, so the list starts with the two
			// entries that carry no visible color.
			colors[0] = Color.Empty;
			colors[1] = Color.Transparent;
			colors[2] = Color.Black;
			colors[3] = Color.DimGray;
			colors[4] = Color.Gray;
			colors[5] = Color.DarkGray;
			colors[6] = Color.Silver;
			colors[7] = Color.LightGray;
			colors[8] = Color.Gainsboro;
			colors[9] = Color.WhiteSmoke;
			colors[10] = Color.White;
			colors[11] = Color.RosyBrown;
			colors[12] = Color.IndianRed;
			colors[13] = Color.Brown;
			colors[14] = Color.Firebrick;
			colors[15] = Color.LightCoral;
			colors[16] = Color.Maroon;
			colors[17] = Color.DarkRed;
			colors[18] = Color.Red;
			colors[19] = Color.Snow;
			colors[20] = Color.MistyRose;
			colors[21] = Color.Salmon;
			colors[22] = Color.Tomato;
			colors[23] = Color.DarkSalmon;
			colors[24] = Color.Coral;
			colors[25] = Color.OrangeRed;
			colors[26] = Color.LightSalmon;
			colors[27] = Color.Sienna;
			colors[28] = Color.SeaShell;
			colors[29] = Color.Chocolate;
			colors[30] = Color.SaddleBrown;
			colors[31] = Color.SandyBrown;
			colors[32] = Color.PeachPuff;
			colors[33] = Color.Peru;
			colors[34] = Color.Linen;
			colors[35] = Color.Bisque;
			colors[36] = Color.DarkOrange;
			colors[37] = Color.BurlyWood;
			colors[38] = Color.Tan;
			colors[39] = Color.AntiqueWhite;
			colors[40] = Color.NavajoWhite;
			colors[41] = Color.BlanchedAlmond;
			colors[42] = Color.PapayaWhip;
			colors[43] = Color.Moccasin;
			colors[44] = Color.Orange;
			colors[45] = Color.Wheat;
			colors[46] = Color.OldLace;
			colors[47] = Color.FloralWhite;
			colors[48] = Color.DarkGoldenrod;
			colors[49] = Color.Goldenrod;
			colors[50] = Color.Cornsilk;
			colors[51] = Color.Gold;
			colors[52] = Color.Khaki;
			colors[53] = Color.LemonChiffon;
			colors[54] = Color.PaleGoldenrod;
			colors[55] = Color.DarkKhaki;
			colors[56] = Color.Beige;
			colors[57] = Color.LightGoldenrodYellow;
			colors[58] = Color.Olive;
			colors[59] = Color.Yellow;
			colors[60] = Color.LightYellow;
			colors[61] = Color.Ivory;
			colors[62] = Color.OliveDrab;
			colors[63] = Color.YellowGreen;
			colors[64] = Color.DarkOliveGreen;
			colors[65] = Color.GreenYellow;
			colors[66] = Color.Chartreuse;
			colors[67] = Color.LawnGreen;
			colors[68] = Color.DarkSeaGreen;
			colors[69] = Color.ForestGreen;
			colors[70] = Color.LimeGreen;
			colors[71] = Color.LightGreen;
			colors[72] = Color.PaleGreen;
			colors[73] = Color.DarkGreen;
			colors[74] = Color.Green;
			colors[75] = Color.Lime;
			colors[76] = Color.Honeydew;
			colors[77] = Color.SeaGreen;
			colors[78] = Color.MediumSeaGreen;
			colors[79] = Color.SpringGreen;
			colors[80] = Color.MintCream;
			colors[81] = Color.MediumSpringGreen;
			colors[82] = Color.MediumAquamarine;
			colors[83] = Color.Aquamarine;
			colors[84] = Color.Turquoise;
			colors[85] = Color.LightSeaGreen;
			colors[86] = Color.MediumTurquoise;
			colors[87] = Color.DarkSlateGray;
			colors[88] = Color.PaleTurquoise;
			colors[89] = Color.Teal;
			colors[90] = Color.DarkCyan;
			colors[91] = Color.Cyan;
			colors[92] = Color.Aqua;
			colors[93] = Color.LightCyan;
			colors[94] = Color.Azure;
			colors[95] = Color.DarkTurquoise;
			colors[96] = Color.CadetBlue;
			colors[97] = Color.PowderBlue;
			colors[98] = Color.LightBlue;
			colors[99] = Color.DeepSkyBlue;
			colors[100] = Color.SkyBlue;
			colors[101] = Color.LightSkyBlue;
			colors[102] = Color.SteelBlue;
			colors[103] = Color.AliceBlue;
			colors[104] = Color.DodgerBlue;
			colors[105] = Color.SlateGray;
			colors[106] = Color.LightSlateGray;
			colors[107] = Color.LightSteelBlue;
			colors[108] = Color.CornflowerBlue;
			colors[109] = Color.RoyalBlue;
			colors[110] = Color.MidnightBlue;
			colors[111] = Color.Lavender;
			colors[112] = Color.Navy;
			colors[113] = Color.DarkBlue;
			colors[114] = Color.MediumBlue;
			colors[115] = Color.Blue;
			colors[116] = Color.GhostWhite;
			colors[117] = Color.SlateBlue;
			colors[118] = Color.DarkSlateBlue;
			colors[119] = Color.MediumSlateBlue;
			colors[120] = Color.MediumPurple;
			colors[121] = Color.BlueViolet;
			colors[122] = Color.Indigo;
			colors[123] = Color.DarkOrchid;
			colors[124] = Color.DarkViolet;
			colors[125] = Color.MediumOrchid;
			colors[126] = Color.Thistle;
			colors[127] = Color.Plum;
			colors[128] = Color.Violet;
			colors[129] = Color.Purple;
			colors[130] = Color.DarkMagenta;
			colors[131] = Color.Magenta;
			colors[132] = Color.Fuchsia;
			colors[133] = Color.Orchid;
			colors[134] = Color.MediumVioletRed;
			colors[135] = Color.DeepPink;
			colors[136] = Color.HotPink;
			colors[137] = Color.LavenderBlush;
			colors[138] = Color.PaleVioletRed;
			colors[139] = Color.Crimson;
			colors[140] = Color.Pink;
			colors[141] = Color.LightPink;
			// The cache is published only after all 142 slots are filled.
			knownColors = colors;
			return knownColors;
		}

		private void BuildColorTable()
		{
			// Loop through all known colors and add them to the table.
			this.Table1.CellPadding = 2;
			// Rows are cleared first because this runs on every Render; without the clear, each
			// render would append another full set of rows.
			this.Table1.CellSpacing = 0;
			this.Table1.Rows.Clear();

		    // Selection is by ARGB, not by Color equality. When the current color is Aqua, both
		    // the Cyan and the Aqua rows get the selected class, and an Empty color (ARGB 0)
		    // matches only the Empty row, because Transparent has ARGB 0x00FFFFFF.
		    int curClrArgb = this.Color.ToArgb();
			foreach ( ColorItem colorItem in this.Items )
			{
				// Create a table row and cell and add it to the table.
				TableRow tblRow = new TableRow();
				// Clicking anywhere in the row calls the client object's colorClick with the row
				// element.
				tblRow.Attributes["onclick"] = this.getObjID( ".colorClick(this);" );
				if (colorItem.Color.ToArgb() == curClrArgb)
				    tblRow.CssClass = "ds_clr_sel";

                int clrAlpha = colorItem.Color.A;
				TableCell tblCell1 = new TableCell();
				tblCell1.VerticalAlign = VerticalAlign.Middle;
				// The swatch's CSS color drops alpha, so the alpha value travels separately in the
				// t attribute. For example, Transparent renders as #ffffff with t="0".
				tblCell1.Text = "<div class=\"ds_clr_cell\" style=\"background-color:" + ToHtmlColor( colorItem.Color ) + "\" t=\"" + clrAlpha.ToString() + "\"></div>";
				TableCell tblCell2 = new TableCell();
				tblCell2.Text = colorItem.Text;
                tblCell2.Style["cursor"] = "default";

				Table1.Rows.Add( tblRow );
				tblRow.Cells.Add( tblCell1 );
				tblRow.Cells.Add( tblCell2 );
			}
		}

		internal void SetControlColor()
		{
		    // Converts alpha 0–255 into a transparency percent. Alpha 255 gives 100 - 100 = 0, and
		    // alpha 128 gives 100 - 50.196 = 49.8, truncated to 49.
		    int transparencyPercent = (int)(100 - this.Color.A / 2.55);
			this.TextBoxT.Value = this.Color.A;
			this.TextBoxR.Value = this.Color.R;
			this.TextBoxG.Value = this.Color.G;
			this.TextBoxB.Value = this.Color.B;
			this.Sample.BackColor = this.Color;
		    // Sets opacity twice: the alpha() filter form takes a percent, and the CSS opacity
		    // property takes a 0–1 fraction. For alpha 128 these are opacity=51 and "0.51".
		    // Invariant culture keeps the decimal point a dot.
		    this.Sample.Style["filter"] = "alpha(opacity=" + (100 - transparencyPercent) + ")";
		    this.Sample.Style["opacity"] = (1f - transparencyPercent / 100f).ToString(CultureInfo.InvariantCulture);
		}

		internal Color GetControlColor()
		{
			// Each box value is truncated to int. Color.FromArgb throws if any channel falls
			// outside 0–255.
			int controlR = (int)this.TextBoxR.Value;
			int controlG = (int)this.TextBoxG.Value;
			int controlB = (int)this.TextBoxB.Value;
			int controlA = (int)this.TextBoxT.Value;

			return Color.FromArgb(controlA, controlR, controlG, controlB);
		}

		private string ToHtmlColor( Color c )
		{
			// Only Color.Empty itself yields an empty string, which leaves the swatch's
			// background-color blank. Every other color becomes lowercase #rrggbb with alpha
			// ignored.
			if ( c == Color.Empty ) return "";
			return string.Format( "#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B ).ToLower();
		}

		#endregion // ColorSelectorDlgClass Members

		#region Override Methods

		protected override void Render( HtmlTextWriter writer )
		{
			// The table must be filled before base.Render writes it out.
			this.BuildColorTable();

            string direction = string.Empty;
		    if (this.rightToLeft)
                direction = "direction:rtl;";
            // The height is fixed at 220px. The width comes from Unit.ToString, which gives
            // "350px" by default.
            writer.Write(@"<div id=""" + this.ClientID + string.Format( @""" style=""width:{0}; height: 220px;{1}"" class=""ds_pr_pages"">", this.Width, direction ) );
			// Blur validates the typed value, and change updates the client color panel. All four
			// channel boxes share the same two handlers.
			this.TextBoxT.Attributes["onblur"] = this.getObjID( ".validate(this);" );
			this.TextBoxR.Attributes["onblur"] = this.getObjID( ".validate(this);" );
			this.TextBoxG.Attributes["onblur"] = this.getObjID( ".validate(this);" );
			this.TextBoxB.Attributes["onblur"] = this.getObjID( ".validate(this);" );
			this.TextBoxT.Attributes["onchange"] = this.getObjID( ".updateColorPanel(this);" );
			this.TextBoxR.Attributes["onchange"] = this.getObjID( ".updateColorPanel(this);" );
			this.TextBoxG.Attributes["onchange"] = this.getObjID( ".updateColorPanel(this);" );
			this.TextBoxB.Attributes["onchange"] = this.getObjID( ".updateColorPanel(this);" );
			this.TextBoxT.Chart = this.chart;
			this.TextBoxR.Chart = this.chart;
			this.TextBoxG.Chart = this.chart;
			this.TextBoxB.Chart = this.chart;
			// OK sends the ColorEditorID to the client apply call; Cancel only closes the dialog.
			this.ButtonOK.Attributes["onclick"] = this.getObjID( ".apply('" + this.ColorEditorID + "');" );
			this.ButtonCancel.Attributes["onclick"] = this.getObjID( ".close();" );
			// Copies the current color into the boxes and swatch before rendering, so the dialog
			// opens showing the selected color.
			this.SetControlColor();

			AjaxUtils.FixControlStyleToDialog( this );

			// Render Dialog Control
			base.Render( writer );
			// Closes the wrapper div opened above, which wraps the base dialog markup.
			writer.Write( @"</div>" );
		}

		#endregion // Override Methods

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #endregion

		#endregion

    }

}
