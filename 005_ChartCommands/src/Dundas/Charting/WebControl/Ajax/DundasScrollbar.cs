/*
 * Renders a div-based scrollbar for a chart axis and rebuilds it on every render. Its inputs are
 * the ViewState values (MinScroll, MaxScroll, Position, ScrollElementID) and the AxisScrollBar's
 * button flags and button color. Render fills a relatively positioned container with the reset
 * button, the small-scroll buttons and the thumb track, in an order that depends on orientation.
 * Every offset is derived from Width and Height, with the shorter side used as the size of each
 * square button. PopulateScript then emits client script that creates a DundasScrollbar object,
 * either as callback output or as a startup script. Border settings are forced for the base render
 * and restored afterward, and the children are cleared again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.Design;
using Image = System.Web.UI.WebControls.Image;

namespace Dundas.Charting.WebControl.Ajax
{
    #region DundasScrollbar
    [ToolboxData("<{0}:DundasScrollbar Width=\"200px\" Height=\"14px\" runat=server></{0}:DundasScrollbar>")]
    [DefaultProperty("Text")]
    internal class DundasScrollbar : System.Web.UI.WebControls.WebControl
    {
        #region ScrollbarItem

        /// <summary>
        /// Internal scrollbar parts
        /// </summary>
        private enum ScrollbarItem
        {
            Start,
            End,
            Tumb,
            Reset
        }
        #endregion

        #region Fields
        private Chart chart;
        private AxisScrollBar scrollbar;
        private string resetParams = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Render dereferences both chart and scrollbar, so neither may be null by then.
        /// resetParams is appended to the zoom-reset command in the client script.
        /// </summary>
        internal DundasScrollbar(Chart chart, string resetParams, AxisScrollBar scrollbar)
            : base(HtmlTextWriterTag.Div)
        {
            this.chart = chart;            
            this.scrollbar = scrollbar;
            this.resetParams = resetParams;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// The bar is vertical only when at least one dimension is set and Width is less than
        /// Height. For example, 14x200 is vertical, while equal sides render horizontally.
        /// </summary>
        private bool IsVertical
        {
            get
            {
                return (!this.Width.IsEmpty || !this.Height.IsEmpty)
                    && this.Width.Value < this.Height.Value;
            }
        }

        internal int MaxScroll
        {
            get
            {
                // Without stored values the range is 0 to 1000.
                return this.ViewState["MaxScroll"] != null ? (int)(this.ViewState["MaxScroll"]) : 1000;
            }
            set
            {
                this.ViewState["MaxScroll"] = value;
            }
        }
        internal int MinScroll
        {
            get
            {
                return this.ViewState["MinScroll"] != null ? (int)(this.ViewState["MinScroll"]) : 0;
            }
            set
            {
                this.ViewState["MinScroll"] = value;
            }
        }

        internal int Position
        {
            get
            {
                // An unset position reads as MinScroll.
                return this.ViewState["Position"] != null ? (int)(this.ViewState["Position"]) : this.MinScroll;
            }
            set
            {
                // Values are clamped into [MinScroll, MaxScroll] on write, so with the default
                // range 1200 is stored as 1000. A stored value is not re-clamped if the range
                // changes later.
                if (value < this.MinScroll || value > this.MaxScroll)
                {
                    value = Math.Min(this.MaxScroll, Math.Max(value, this.MinScroll));
                }
                this.ViewState["Position"] = value;
            }
        }
        internal String ScrollElementID
        {
            get
            {
                return this.ViewState["ScrollElementID"] != null ? (string)(this.ViewState["ScrollElementID"]) : "";
            }
            set
            {
                this.ViewState["ScrollElementID"] = value;
            }
        }

        /// <summary>
        /// Returns 1 when a request exists and its browser name is not "IE", otherwise 0, including
        /// when there is no HttpContext.
        /// </summary>
        private Int32 TumbCompensation()
        {
            System.Web.HttpContext httpCtx = System.Web.HttpContext.Current;
            if (httpCtx != null && httpCtx.Request.Browser.Browser != "IE")
            {
                return 1;
            }
            return 0;
        }

        #endregion

        #region Private Methods
        #region Private properties for calculations

        /// <summary>
        /// The short side serves as the edge length of each square button and image.
        /// </summary>
        private int GetShortDimension()
        {
            return (int)(!this.IsVertical ? this.Height.Value : this.Width.Value);
        }

        private int GetLongDimension()
        {
            return (int)(!this.IsVertical ? this.Width.Value : this.Height.Value);
        }

        /// <summary>
        /// The track is the long side minus one button square per button. For a 200x14 bar with
        /// reset and small buttons, that is 200 - 14*3 = 158.
        /// </summary>
        private int GetOuterTumbLength()
        {
            return this.GetLongDimension() - this.GetShortDimension() * this.GetButtonsCount();

        }

        /// <summary>
        /// Maps Position linearly into the free track space. With range 0..1000, track 158 and
        /// thumb 30, empty is 128 and remainScroll is 1000 - 158 = 842. The scale is then about
        /// 0.152, so Position 500 gives an offset of 76 px.
        /// </summary>
        private int GetStartTumbPos()
        {
            int tumbLen = this.GetTumbLength();
            int visTumb = this.GetOuterTumbLength();
            int empty = visTumb - tumbLen;
            int remainScroll = this.MaxScroll - this.MinScroll - this.GetOuterTumbLength();
            double scale = (double)empty / (double)remainScroll;

            return (int)((this.Position - this.MinScroll) * scale);
        }

        private bool HasButtons()
        {
            return (scrollbar.Buttons & ScrollBarButtonStyle.SmallScroll) == ScrollBarButtonStyle.SmallScroll;
        }

        private bool HasResetButton()
        {
            return (scrollbar.Buttons & ScrollBarButtonStyle.ResetZoom) == ScrollBarButtonStyle.ResetZoom;
        }

        /// <summary>
        /// The small-scroll flag contributes two buttons (start and end) and the reset flag
        /// contributes one.
        /// </summary>
        private int GetButtonsCount()
        {
            bool hasResetBtn = this.HasResetButton();
            bool hasSmallBtns = this.HasButtons();
            return
                (hasResetBtn && hasSmallBtns)
                    ? 3
                    : (hasSmallBtns)
                        ? 2
                        : (hasResetBtn)
                            ? 1
                            : 0;
        }

        /// <summary>
        /// The thumb length is track*track/range, clamped to at most the track and at least 30 px.
        /// With track 158 and range 1000, 24.96 rises to 30. With range 100, 249.6 is capped at
        /// 158.
        /// </summary>
        private int GetTumbLength()
        {
            int visScrollDim = this.GetOuterTumbLength();
            int scrollPos = this.MaxScroll - this.MinScroll;
            double scale = (double)scrollPos / (double)visScrollDim;
            return (int)Math.Max(Math.Min((double)visScrollDim, visScrollDim / scale), 30);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// returns transparent gif
        /// </summary>
        /// <returns></returns>
        private Image GetEmptyImage()
        {
            Image img = new Image();
            img.ImageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::empty.gif", this.chart);
            img.GenerateEmptyAlternateText = true;
            return img;
        }

        private void SetBackgroundImage(System.Web.UI.WebControls.WebControl control, String imageName)
        {
            // Without PNG support, the image is applied through the AlphaImageLoader filter,
            // scaled to the element. Otherwise it is set as a repeating CSS background.
            if (!AjaxUtils.IsSupportsPng())
            {
                String imgUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::" + imageName, this.chart);
                control.Style["filter"] = "progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + imgUrl + "', sizingMethod='scale');";
            }
            else
            {
                control.Style["background-image"] = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::" + imageName, this.chart);
                control.Style["background-repeat"] = "repeat";
            }
        }

        private Image GetImage(String imageName)
        {
            Image img = new Image();
            // On IE, a transparent gif is shown and the PNG is drawn over it through the
            // AlphaImageLoader filter. Other browsers load the PNG directly.
            if (AjaxUtils.IsIE())
            {
                img = GetEmptyImage();
                String imgUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::" + imageName, this.chart);
                img.Style["filter"] = "progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + imgUrl + "', sizingMethod='scale');";
            }
            else
            {
                img.ImageUrl = ChartHttpHandler.GetResourceUrl("SourceCode.Ajax.Images::" + imageName, this.chart);
            }
            // Absolute positioning lets the left/top offsets place the image within its nearest
            // positioned ancestor.
            img.Style["position"] = "absolute";
            img.GenerateEmptyAlternateText = true;
            return img;
        }

        private Image GetImage(String imageName, int position)
        {
            Image img = this.GetImage(imageName);
            // The image is a square of the short side, and position is the offset along the long
            // axis.
            if (this.IsVertical)
            {
                img.Height = this.Width;
                img.Width = this.Width;
                img.Style["left"] = "0px";
                img.Style["top"] = position + "px";
            }
            else
            {
                img.Height = this.Height;
                img.Width = this.Height;
                img.Style["top"] = "0px";
                img.Style["left"] = position + "px";
            }
			return img;
		}

		private System.Web.UI.WebControls.WebControl GetDivElement(int position)
		{
			System.Web.UI.WebControls.WebControl div = new System.Web.UI.WebControls.WebControl( HtmlTextWriterTag.Div );
			if( this.IsVertical )
			{
				div.Height = this.Width;
				div.Width = this.Width;
				// Offsets are set only for a positive position. GetCell passes -1 for the track so
				// it can set its own offset, and a thumb position of 0 also leaves the offset
				// unset.
				if( position > 0 )
				{
					div.Style[ "left" ] = "0px";
					div.Style[ "top" ] = position + "px";
				}
			}
			else
			{
				div.Height = this.Height;
				div.Width = this.Height;
				if( position > 0 )
				{
					div.Style[ "top" ] = "0px";
					div.Style[ "left" ] = position + "px";
				}
			}
			return div;
		}

		private Control GetTumb()
		{
			// The thumb is a relatively positioned div shifted by GetStartTumbPos inside the track
			// container.
			System.Web.UI.WebControls.WebControl tumb = this.GetDivElement(this.GetStartTumbPos());
			tumb.Style[ "position" ] = "relative";
			tumb.ID = this.ID + "Tumb";
			this.SetBackground(tumb, this.scrollbar.ButtonColor, true);
			int tumbLen = this.GetTumbLength();
			// Centers the 9 px grip image. For a 30 px thumb, middle is 11, so the grip spans 11
			// to 20.
			int middle = tumbLen/2-4;
			// Vertical layout: a 3 px top cap at 0, a stretch from 3 covering tumbLen-6, the grip
			// at middle, and a 3 px bottom cap at tumbLen-3.
			if( this.IsVertical )
			{
				tumb.Height = new Unit( tumbLen, UnitType.Pixel );

				//top
				Image img = this.GetImage("scrollbar_vert_top.png", 0); 
				img.Height = new Unit( 3, UnitType.Pixel );
				img.ID = this.ID + "tmb_ner";
				tumb.Controls.Add( img);


				//stretch
				img = this.GetImage("scrollbar_vert_stretch.png", 3);
				img.Height = new Unit( tumbLen-6, UnitType.Pixel );
				img.ID = this.ID + "tmb_bkg";
				tumb.Controls.Add( img);


				//middle
				img = this.GetImage("scrollbar_vert_middle.png", middle);
				img.Height = new Unit( 9, UnitType.Pixel );
				img.ID = this.ID + "tmb_mid";
				tumb.Controls.Add( img);

				//bottom
				img = this.GetImage("scrollbar_vert_bottom.png", tumbLen-3);
				img.Height = new Unit( 3, UnitType.Pixel );
				img.ID = this.ID + "tmb_far";
				tumb.Controls.Add( img);

			}
			else
			{
				tumb.Width = new Unit( tumbLen, UnitType.Pixel );

				//left
				Image img = this.GetImage("scrollbar_horz_left.png", 0);
				img.ID = this.ID + "tmb_ner";
				img.Width = new Unit( 3, UnitType.Pixel );
				tumb.Controls.Add( img); 

				img = this.GetImage("scrollbar_horz_stretch.png", 3);
				// Horizontal layout uses two stretch pieces around the grip. For a 30 px thumb:
				// left cap 0-3, stretch 3-11, grip 11-20, stretch 20-27 and right cap 27-30.
				img.Width = new Unit(middle-3, UnitType.Pixel);
				img.ID = this.ID + "tmb_bkg";
				tumb.Controls.Add( img);

				img = this.GetImage("scrollbar_horz_middle.png", middle);
				img.Width = new Unit( 9, UnitType.Pixel );
				img.ID = this.ID + "tmb_mid";
				tumb.Controls.Add( img); 
				img = this.GetImage("scrollbar_horz_stretch.png", middle+9);
				img.Width = new Unit((tumbLen-(middle+9)-3), UnitType.Pixel );
				img.ID = this.ID + "tmb_bkg";
				tumb.Controls.Add( img); 

				img = this.GetImage("scrollbar_horz_right.png", tumbLen-3 ); 
				img.Width = new Unit( 3, UnitType.Pixel );
				img.ID = this.ID + "tmb_far";
				tumb.Controls.Add( img);


			}
			return tumb;
		}

		/// <summary>
		/// An explicit color wins. Otherwise, when tryDark is set and BackColor exists,
		/// ColorHandler.ChangeValue(BackColor, 0.90f) is used. If neither applies, no background
		/// style is written.
		/// </summary>
		private void SetBackground(System.Web.UI.WebControls.WebControl control, Color color, bool tryDark)
		{
			if( color !=  Color.Empty )
			{
				control.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml( color );
			}
			else
			{
                if (tryDark && this.BackColor != Color.Empty)
				{
                    Color newBc = ColorHandler.ChangeValue(this.BackColor, 0.90f);
					control.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml( newBc );
				}
			}
		}
        /// <summary>
        /// The box omits three button squares and 2 px for the 1 px border on each side. A 200x14
        /// bar gets a 156x12 box.
        /// </summary>
        private Control GetBackground()
        {
            System.Web.UI.WebControls.WebControl back = this.GetDivElement(0);
            back.Style["position"] = "absolute";
            back.BorderColor = this.BorderColor;
            back.BorderWidth = 1;
            back.BorderStyle = BorderStyle.Solid;
            back.Style["top"] = "0px";
            back.Style["left"] = "0px";

            if (this.IsVertical)
            {
                back.Height = new Unit((GetLongDimension() - GetShortDimension() * 3) - 2, UnitType.Pixel);
                back.Width = new Unit(this.Width.Value - 2, UnitType.Pixel);
            }
            else
            {
                back.Width = new Unit((GetLongDimension() - GetShortDimension() * 3) - 2, UnitType.Pixel);
                back.Height = new Unit(this.Height.Value - 2, UnitType.Pixel);
            }
            return back;
        }

        /// <summary>
        /// Builds one part. Horizontally the parts run left to right as reset, start, track and
        /// end; vertically they run top to bottom as start, track, end and reset.
        /// </summary>
        private Control GetCell(ScrollbarItem itemType)
        {
            System.Web.UI.WebControls.WebControl template = null;
            bool hasResetBtn = (this.scrollbar.Buttons & ScrollBarButtonStyle.ResetZoom) == ScrollBarButtonStyle.ResetZoom;
            bool hasSmallBtns = (this.scrollbar.Buttons & ScrollBarButtonStyle.SmallScroll) == ScrollBarButtonStyle.SmallScroll;
            switch (itemType)
            {
                case ScrollbarItem.Start:
                    template = this.GetImage(this.IsVertical ? "scroll_up.png" : "scroll_left.png", 0);
                    this.SetBackground(template, this.scrollbar.ButtonColor, true);
                    if (this.scrollbar.ButtonColor != System.Drawing.Color.Empty)
                    {
                        template.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml(this.scrollbar.ButtonColor);
                    }
                    template.ID = this.ID + "btn_ner";
                    if (!this.IsVertical)
                    {
                        // In a horizontal bar, the start button moves right by one square when a
                        // reset button occupies the far left.
                        template.Style["left"] = (((hasResetBtn ? 1 : 0)) * GetShortDimension()).ToString() + "px";
                    }

                    break;
                case ScrollbarItem.End:
                    template = this.GetImage(this.IsVertical ? "scroll_down.png" : "scroll_right.png", 0);
                    template.ID = this.ID + "btn_far";
                    this.SetBackground(template, this.scrollbar.ButtonColor, true);
                    if (!this.IsVertical)
                    {
                        // Horizontally, the end button takes the last square. Vertically, it moves
                        // up one square when a reset button is present. For 14x200 with reset, top
                        // is 200 - 28 = 172 and reset sits at 186.
                        template.Style["left"] = (GetLongDimension() - GetShortDimension()).ToString() + "px";
                    }
                    else
                    {
                        template.Style["top"] = (GetLongDimension() - GetShortDimension() * (((hasResetBtn) ? 1 : 0) + 1)).ToString() + "px";
                    }
                    break;
                case ScrollbarItem.Reset:
                    template = this.GetImage("reset_zoom.png", 0);
                    template.ID = this.ID + "btn_rst";
                    this.SetBackground(template, this.scrollbar.ButtonColor, true);

                    if (this.IsVertical)
                    {
                        // The vertical reset button sits in the bottom square, while the
                        // horizontal one keeps left 0 from GetImage.
                        template.Style["top"] = (GetLongDimension() - GetShortDimension()).ToString() + "px";
                    }
                    break;
                case ScrollbarItem.Tumb:
                    // -1 keeps GetDivElement from writing offsets, because the track's offset and
                    // length are set below.
                    template = this.GetDivElement(-1);
                    template.ID = this.ID + "TumbCont";
                    template.Style["position"] = "relative";
                    if (this.IsVertical)
                    {
                        // The vertical track starts below the start button only when small-scroll
                        // buttons exist.
                        template.Style["top"] = (this.HasButtons() ? GetShortDimension() : 0).ToString() + "px";
                        template.Height = new Unit(GetLongDimension() - GetShortDimension() * GetButtonsCount(), UnitType.Pixel);
                    }
                    else
                    {
                        // The horizontal track starts after the reset and start squares, for
                        // example 28 px on a 14 px high bar with both, with a width of 200 - 42 =
                        // 158.
                        template.Style["left"] = (GetShortDimension() * ((HasResetButton() ? 1 : 0) + (this.HasButtons() ? 1 : 0))).ToString() + "px";
                        template.Width = new Unit(GetLongDimension() - GetShortDimension() * GetButtonsCount(), UnitType.Pixel);
                    }
                    template.Controls.Add(this.GetTumb());
                    break;
            }

            return template;
        }

        #endregion

        #region Private methods for rendering
        private void PopulateScript()
        {
            // ClientID names the global window variable and is also the first argument. Range and
            // position are written as unquoted numbers.
            String scriptBase = "window.{0}Obj = new DundasScrollbar( '{0}', '{1}', {2}, '{3}', '{4}', {5});";
            String script = String.Format(scriptBase,
                this.ClientID,
                chart.UniqueID,
                MaxScroll,
                ScrollElementID,
                ChartCallbackManager.commandPrefix + "zoomrst::" + this.resetParams.Replace( "'", "'" ),
                Position
                );

            // During a zoom callback the script goes into the callback output. Otherwise it is
            // registered as a startup script keyed by orientation. If registration fails, an
            // inline script block is appended to the children, which base.Render then writes out
            // because this call precedes it.
            if (chart.CallbackManager.ZoomEngine.IsCallback)
            {
                chart.CallbackManager.AddCallbackOutput("javascript",
                    script);
            }
            else
            {
                if (!AjaxUtils.RegisterMicrosoftAjaxStartupScript(null,
                    chart,
                    typeof(Chart),
                    "sb-" + this.IsVertical.ToString(),
                    script,
                    true))
                {
                    this.Controls.Add(new LiteralControl("<script type=\"text/javascript\" >" + script + "</script>"));
                }
            }
        }
        #endregion
        #endregion

        #region Overriden Methods
        protected override void Render(HtmlTextWriter writer)
        {
            // Clearing first ensures repeated renders rebuild from current state instead of piling
            // up duplicate parts.
            this.Controls.Clear();
            System.Web.UI.WebControls.WebControl don = new System.Web.UI.WebControls.WebControl(HtmlTextWriterTag.Div);
            don.Style["position"] = "relative";
            this.Controls.Add(don);
            if (this.IsVertical)
            {
                if (this.HasButtons())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.Start));
                }
                don.Controls.Add(GetCell(ScrollbarItem.Tumb));
                if (this.HasButtons())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.End));
                }
                if (this.HasResetButton())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.Reset));
                }

            }
            else
            {
                if (this.HasResetButton())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.Reset));
                }
                if (this.HasButtons())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.Start));
                }
                don.Controls.Add(GetCell(ScrollbarItem.Tumb));
                if (this.HasButtons())
                {
                    don.Controls.Add(GetCell(ScrollbarItem.End));
                }
            }

            this.PopulateScript();

            // The border is forced to 1 px solid, black when no color is set, for this render
            // only. The finally block restores the cached values even if rendering throws.
            Color cachedBC = this.BorderColor;
            BorderStyle cachedBS = this.BorderStyle;
            Unit cachedBW = this.BorderWidth;
            try
            {
                if (this.BorderColor == Color.Empty)
                {
                    this.BorderColor = Color.Black;
                    this.BorderWidth = 1;
                    this.BorderStyle = BorderStyle.Solid;
                }
                else
                {
                    this.BorderWidth = 1;
                    this.BorderStyle = BorderStyle.Solid;
                }
                base.Render(writer);
            }
            finally
            {
                this.BorderColor = cachedBC;
                this.BorderWidth = cachedBW;
                this.BorderStyle = cachedBS;
            }
            // The generated parts are removed after output so they do not stay in the control
            // tree.
            this.Controls.Clear();
        }
        #endregion

    }
    #endregion


}
