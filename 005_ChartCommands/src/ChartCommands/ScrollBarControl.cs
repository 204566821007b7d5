/*
 * Draws a chart axis scroll bar as nested divs and images inside a Dundas web chart, with a thumb
 * placed from a value range kept in ViewState. Render rebuilds the child controls on each call. It
 * reads the AxisScrollBar's Buttons flags to choose which end and reset buttons exist, and lines
 * them up along the control's long side. It then emits a client script that starts a drag on the
 * thumb. The sizing helpers share one scheme: the short side is the button size, the long side
 * minus the buttons is the track, and the thumb's size and offset are scaled from Minimum, Maximum
 * and CurrentValue onto that track.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Dundas.Charting.WebControl;
using Image = System.Web.UI.WebControls.Image;

namespace ChartCommands
{
	/// <summary>
	/// Web control that renders as a div; the chart and the scroll bar settings are supplied
	/// through the constructor rather than set as properties.
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:DundasScrollbar Width=\"200px\" Height=\"14px\" runat=server></{0}:DundasScrollbar>")]
	internal class ScrollBarControl: WebControl
	{
		/// <summary>
		/// Lower bound, in pixels, for the thumb length returned by ThumbSize, so a very large
		/// range still leaves a thumb that can be grabbed.
		/// </summary>
		private const int _MIN_SCROLLBAR_SIZE = 30;

		Dundas.Charting.WebControl.Chart _chart = null;
		/// <summary>
		/// Source of the Buttons flags and ButtonColor that decide which parts are drawn and how
		/// they are coloured.
		/// </summary>
		Dundas.Charting.WebControl.AxisScrollBar _scrollbar = null;
		string _resetParams = String.Empty;
		
		#region Constructor

		internal ScrollBarControl(Dundas.Charting.WebControl.Chart chart, string resetParams, Dundas.Charting.WebControl.AxisScrollBar scrollbar)
			:base(HtmlTextWriterTag.Div)
		{
			_chart = chart;
			_scrollbar = scrollbar;
			_resetParams = resetParams;
		}


		#endregion

		#region Private methods
		private bool IsHorizontal
		{
			get
			{
				// True when at least one of Width and Height is set and Width is less than Height.
				// A 14x200 control gives true, so parts are stacked with Top offsets and square
				// parts use Width as their side. When both are empty, the result is false.
				return !(Width.IsEmpty && Height.IsEmpty) && Width.Value < Height.Value;
			}
		}

		internal int Maximum
		{
			get
			{
				// Values survive postbacks through ViewState; an unset range defaults to 0..1000.
				if(ViewState["MaximumValue"] != null)
					return ((int)ViewState["MaximumValue"]);
				else
					return 1000;
			}
			set
			{
				ViewState["MaximumValue"] = value;
			}
		}
		internal int Minimum
		{
			get
			{
				if(ViewState["MinimumValue"] != null)
					return ((int)ViewState["MinimumValue"]);
				else
					return 0;
			}
			set
			{
				ViewState["MinimumValue"] = value;
			}
		}
		internal int CurrentValue
		{
			get
			{
				if(ViewState["CurrentValue"] != null)
					return ((int)ViewState["CurrentValue"]);
				else
					return this.Minimum;
			}
			set
			{
				// Clamps into Minimum..Maximum before storing, so with the defaults 1200 is stored
				// as 1000 and -5 as 0.
				if(value < Minimum || value > Maximum)
					value = Math.Min(Maximum, Math.Max(value, Minimum));
				ViewState["CurrentValue"] = value;
			}
		}
		internal string ScrollState
		{
			get
			{
				// Stored under the "ResetData" key; the script template inserts it as the {3}
				// coordinate offset.
				if(ViewState["ResetData"] != null)
					return ((string)ViewState["ResetData"]);
				else
					return "";
			}
			set
			{
				ViewState["ResetData"] = value;
			}
		}

		private int _scrollbarSize()
		{
			// Button size: the short side of the control. For 14x200 this is 14.
			if(IsHorizontal)
				return (int)(Width.Value);
			return (int)(Height.Value);
		}

		private int _scrollbarLen()
		{
			// Full length along the bar: the long side of the control. For 14x200 this is 200.
			if(IsHorizontal)
				return (int)Height.Value;
			return (int)Width.Value;
		}
		
		private int getMax()
		{
			// Track length left for the thumb once the buttons are taken off, e.g. 200 - 14 * 3 =
			// 158.
			return this._scrollbarLen() - (this._scrollbarSize() * this.ButtonsCount);
		}
		private int getCurrentValue()
		{
			// Maps CurrentValue to a pixel offset inside the track. With track 158, range 0..1000
			// and thumb 30: maxPixel 128, maxValue 1000 - 158 = 842, ratio about 0.152, so value
			// 500 gives offset 76.
			int currentPixel = this.ThumbSize;
			int len = this.getMax();
			int maxPixel = len - currentPixel;
			int maxValue = this.Maximum - this.Minimum - getMax();
			double maxVal = (double)maxPixel / (double)maxValue;
			return (int)((this.CurrentValue - this.Minimum) * maxVal);
		}
		private bool showSmall()
		{
			return (_scrollbar.Buttons & ScrollBarButtonStyle.SmallScroll) == ScrollBarButtonStyle.SmallScroll;
		}
		/// <summary>
		/// Determines if reset zoom button is visible.
		/// </summary>
		private bool showReset()
		{
			return ((_scrollbar.Buttons & ScrollBarButtonStyle.ResetZoom) == ScrollBarButtonStyle.ResetZoom);
		}
		private int ButtonsCount
		{
			get
			{
				bool resetShow = showReset();
				bool smallShow = showSmall();
				// SmallScroll adds two buttons (Start and End) and ResetZoom adds one: both give
				// 3, small only 2, reset only 1, none 0.
				int l = (resetShow && smallShow != false ? 3 : (smallShow ? 2 : (resetShow ? 1 : 0)));
				return l;
			}

		}
		private int ThumbSize
		{
			get
			{
				int space = getMax();
				int len = this.Maximum - this.Minimum;
				double k = (double)((double)len / (double)space);
				// Thumb length is space * space / range, capped at the track and raised to at
				// least 30. With track 158: range 1000 gives 24.96, raised to 30; range 100 gives
				// 249.6, capped at 158. A range of 0 makes k zero, the quotient infinite and the
				// result the whole track.
				return (int)Math.Max(Math.Min(space, space / k), _MIN_SCROLLBAR_SIZE);
			}
		}

		#endregion
		private Image GetImage()
		{
			Image image = new Image();
			// Plain image whose source is the shared "_scrollbarimage" chart handler URL; empty
			// alt text is still rendered.
			image.ImageUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl("_scrollbarimage",_chart);
			image.GenerateEmptyAlternateText = true;
			return image;
		}

		private Image CreateImage(string imageSrc)
		{
			Image image = new Image();
			// For Internet Explorer, or when there is no request context, the base image stays as
			// the source and the specific image is applied as a CSS background; other browsers get
			// the specific image as the source.
			if (ChartRenderingHelper.IsInternetExplorerOrNoContext())
			{
				image = GetImage();
				string _strUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl("_scrollbarimage" + imageSrc, _chart);
				image.Style[HtmlTextWriterStyle.BackgroundImage] = "url('" + _strUrl + "')";
			}
			else
			{
				image.ImageUrl = Dundas.Charting.WebControl.ChartHttpHandler.GetChartUrl("_scrollbarimage" + imageSrc, _chart);
			}
			// Absolute positioning lets callers place each part with Top or Left inside its
			// container.
			image.Style[HtmlTextWriterStyle.Position] = "absolute";
			image.GenerateEmptyAlternateText = true;
			return image;
		}

		private enum ScrollbarItem
		{
			Start = 0,
			End,
			Tumb,
			Reset
		}

		/// <summary>
		/// Get the image positioned at the given offset.
		/// </summary>
		/// <param name="image"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		private Image GetImage(string image, int size)
		{
			// Square image with the side set to the short dimension, offset along the bar by size
			// pixels and pinned to 0 across it.
			Image img = CreateImage(image);
			if(IsHorizontal)
			{
				img.Height = Width;
				img.Width = Width;
				img.Style[HtmlTextWriterStyle.Left] =  "0px";
				img.Style[HtmlTextWriterStyle.Top] =  string.Concat(size.ToString(), "px");
			}
			else
			{
				img.Height = Height;
				img.Width = Height;
				img.Style[HtmlTextWriterStyle.Top] =  "0px";
				img.Style[HtmlTextWriterStyle.Left] =  string.Concat(size.ToString(), "px");
			}
			return img;
		}
		private WebControl CreateContainer(int size)
		{
			WebControl container = new WebControl(HtmlTextWriterTag.Div);
			if(IsHorizontal)
			{
				container.Height = Width;
				container.Width = Width;
				// Offsets are only written for positive sizes, so passing -1 or 0 leaves the
				// container in normal flow.
				if(size > 0)
				{
					container.Style[HtmlTextWriterStyle.Left] =  "0px";
					container.Style[HtmlTextWriterStyle.Top] = string.Concat(size.ToString(), "px");
				}
			}
			else
			{
				container.Height = Height;
				container.Width = Height;
				if(size > 0)
				{
					container.Style[HtmlTextWriterStyle.Top] =  "0px";
					container.Style[HtmlTextWriterStyle.Left] = string.Concat(size.ToString(), "px");
				}
			}
			return container;
		}
		private Control CreateTumb()
		{
			// The thumb is offset along the track by the value-to-pixel mapping, and the client
			// script finds it by ClientID plus "_Tumb".
			WebControl container = CreateContainer(this.getCurrentValue());
			container.Style[HtmlTextWriterStyle.Position] = "relative";
			container.ID = this.ID + "_Tumb";
			SetColor(container, this._scrollbar.ButtonColor, true);
			
			int len = this.ThumbSize;
			// Centres the 9 pixel core image: with a 30 pixel thumb, indent 11 puts the core at
			// pixels 11 to 20.
			int indentForSmall = len / 2 - 4;
			if(IsHorizontal)
			{
				container.Height = new Unit(len, UnitType.Pixel);

				////////////////////////////////////////////////////  Thumb
				//ThumbTop
				Image img = GetImage("_scrollbarthumbcontrollhtop", 0);
				// Caps are 3 pixels at each end, and the body fills the len - 6 pixels between
				// them.
				img.Height = new Unit(3, UnitType.Pixel);
				img.ID = this.ID + "_ImgTop";
				container.Controls.Add(img);
				//ThumbBottom
				img = GetImage("_scrollbarthumbcontrollhbottom", 3);
				img.Height = new Unit(len - 6, UnitType.Pixel);
				img.ID = this.ID + "_ImgBottom";
				container.Controls.Add(img);

				////////////////////////////////////////////////////  Small
				//SmallThumb
				img = GetImage("_scrollbarthumbcontrollhcore", indentForSmall);
				img.Height = new Unit(9, UnitType.Pixel);
				img.ID = this.ID + "_ImgSmall";
				container.Controls.Add(img);
				//SmallThumbTop
				img = GetImage("_scrollbarthumbcontrollhcoretop", len - 3);
				img.Height = new Unit(3, UnitType.Pixel);
				img.ID = this.ID + "_SmallTop";
				container.Controls.Add(img);

			}
			else
			{
				container.Width = new Unit(len, UnitType.Pixel);

				//ThumbLeft
				Image img = GetImage("_scrollbarthumbcontrollvleft", 0);
				img.ID = this.ID + "_ImgLeft";
				img.Width = new Unit(3, UnitType.Pixel);
				container.Controls.Add(img);
				//ThumbRight
				img = GetImage("_scrollbarthumbcontrollvright", 3);
				// Vertical pieces tile the thumb with no overlap: 0 to 3, 3 to indent, indent to
				// indent+9, indent+9 to len-3, and len-3 to len.
				img.Width = new Unit(indentForSmall - 3, UnitType.Pixel);
				img.ID = this.ID + "_ImgRight";
				container.Controls.Add(img);

				//SmallThumb
				img = GetImage("_scrollbarthumbcontrollvcore", indentForSmall);
				img.Width = new Unit(9, UnitType.Pixel);
				img.ID = this.ID + "_ImgSmallBody";
				container.Controls.Add(img);
				//SmallThumbLeft
				img = GetImage("_scrollbarthumbcontrollvcorel", indentForSmall + 9);
				img.Width = new Unit(len - (indentForSmall + 9) - 3, UnitType.Pixel);
				img.ID = this.ID + "_ImgRight";
				container.Controls.Add(img);
				//SmallThumbRight
				img = GetImage("_scrollbarthumbcontrollvcorer", len - 3);
				img.Width = new Unit( 3, UnitType.Pixel);
				img.ID = this.ID + "_ImgSmallRight";
				container.Controls.Add(img);
			}
			// return result container
			return container;
		}

		private void SetColor(WebControl image, Color color, bool controll)
		{
			// An explicit colour wins; otherwise, when controll is set and the control has a
			// BackColor, BackColor passed through ScaleBrightness with factor 0.9 is used;
			// otherwise no background is written.
			if(color != Color.Empty)
			{
				image.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml(color);
			}
			else if(controll && this.BackColor != Color.Empty)
			{
				Color c = HsvConverter.ScaleBrightness(this.BackColor, 0.9f);
				image.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml(c);
			}
		}
		private Control createButton(ScrollbarItem item)
		{
			WebControl container = null;
			
			switch(item)
			{
				case ScrollbarItem.Start:
					container = GetImage(this.IsHorizontal ? "_scrollbarup" : "_scrollbarleft", 0);
					SetColor(container, this._scrollbar.ButtonColor, true);
					if (_scrollbar.ButtonColor != Color.Empty)
					{
						container.Style[HtmlTextWriterStyle.BackgroundColor] = ColorTranslator.ToHtml(_scrollbar.ButtonColor);
					}
					container.ID = this.ID + "_Top";
					if(!this.IsHorizontal)
					{
						// When the parts run left to right, the reset button comes first, so Start
						// moves one button size along.
						container.Style[HtmlTextWriterStyle.Left] =  string.Concat((this.showReset() ? this._scrollbarSize() : 0).ToString(), "px");
					}
					break;
				case ScrollbarItem.End:
					container = GetImage(this.IsHorizontal ? "_scrollbardown" : "_scrollbarright", 0);
					container.ID = this.ID + "_Bottom";
					SetColor(container, this._scrollbar.ButtonColor, true);
					if(!this.IsHorizontal)
					{
						container.Style[HtmlTextWriterStyle.Left] =  string.Concat((this._scrollbarLen() - this._scrollbarSize()).ToString(), "px");
					}
					else
					{
						// In the Top-stacked layout, End sits just before the reset button when
						// that button exists. With length 200 and size 14, End is at 172 and Reset
						// at 186.
						container.Style[HtmlTextWriterStyle.Top] =  string.Concat((this._scrollbarLen() - this._scrollbarSize() * ((showReset() ? 1 : 0) + 1)).ToString(), "px");
					}
					break;
				case ScrollbarItem.Reset:
					container = GetImage("_scrollbarreset", 0);
					container.ID = this.ID + "_Reset";
					SetColor(container, this._scrollbar.ButtonColor, true);
					if(this.IsHorizontal)
					{
						container.Style[HtmlTextWriterStyle.Top] =  string.Concat((this._scrollbarLen() - this._scrollbarSize()).ToString(), "px");
					}
					// In the left-to-right layout, Reset keeps offset 0 from GetImage and stays at
					// the start.
					break;
				case ScrollbarItem.Tumb:
					// Passing -1 skips the offset in CreateContainer; the offset is set below from
					// the buttons that come first.
					container = CreateContainer(-1);
					container.ID = this.ID + "_ThumbContainer";
					container.Style[HtmlTextWriterStyle.Position] = "relative";
					if (this.IsHorizontal)
					{
						// The absolutely positioned buttons take no space in flow, so this
						// relative track starts at the origin and is pushed past the leading
						// buttons by this offset.
						container.Style[HtmlTextWriterStyle.Top] =  string.Concat((this.showSmall() ? this._scrollbarSize() : 0).ToString(), "px");
						container.Height = new Unit(this._scrollbarLen() - this._scrollbarSize() * this.ButtonsCount, UnitType.Pixel);
					}
					else
					{
						container.Style[HtmlTextWriterStyle.Left] =  string.Concat((this._scrollbarSize() * ((showReset() ? 1 : 0) + (showSmall() ? 1 : 0))).ToString(), "px");
						container.Width = new Unit(this._scrollbarLen() - this._scrollbarSize() * this.ButtonsCount, UnitType.Pixel);
					}
					container.Controls.Add(CreateTumb());
					break;
			}
			return container;
		}
		private void RegistZoomCallback()
		{
			
			// Template for String.Format: doubled braces are literal script braces, {0} is the
			// ClientID, {2} is the orientation flag and {3} is ScrollState. moveTo finds the entry
			// of t whose span, shifted by currentPosition, contains the pointer less {3}, and
			// starts a drag on id plus that index.
			String output = @"
		var ig = document.getElementById('{0}_Tumb');
		var _AxisScrollBarOptions = {{moveTo : null, zoomIn : null, zoomOut : null, currentPosition : 0, id : null}};
		_AxisScrollBarOptions.moveTo = function(e, t)
		{{
			
			var gx = Dundas.Chart.Control.Callback.getX(e);
			var gy = Dundas.Chart.Control.Callback.getY(e);
			if(null == _AxisScrollBarOptions.currentPosition)
				_AxisScrollBarOptions.currentPosition = 0;
			var index = -1;
			{2} ? index = 1 : index = 0;
			for(var i = 0; i < t.length; ++i)
			{{	
				if(({2} && (gy - {3} > t[i] - _AxisScrollBarOptions.currentPosition && gy - {3} < t[i] - _AxisScrollBarOptions.currentPosition + ig.style.pixelHeight)) || (!{2} && (gx - {3} > t[i] - _AxisScrollBarOptions.currentPosition && gx - {3} < t[i] - _AxisScrollBarOptions.currentPosition + ig.style.pixelWidth)))
					index = i;
			}}
			
			if(index != -1)
			{{
				Dundas.Chart.Control.Callback.initDrag(e, _AxisScrollBarOptions.id + index, ""scrollbar"");
			}}
		}},
		
		_AxisScrollBarOptions.zoomIn = function(e, t)
		{{
			ig.style.left = ig.style.pixelLeft + 2;
			ig.style.top = ig.style.pixelTop + 2;
			_AxisScrollBarOptions.moveTo(e, t);
		}},
		_AxisScrollBarOptions.zoomOut = function(e, t)
		{{
			ig.style.left = ig.style.pixelLeft;
			ig.style.top = ig.style.pixelTop;
		}},
		_AxisScrollBarOptions.id = '{0}_Tumb_';
	";
			object[] args = new object[6];
			args[0] = this.ClientID;
			args[1] = _chart.UniqueID;
			args[2] = this.IsHorizontal ? "true" : "false";
			args[3] = this.ScrollState;
			args[4] = string.Concat(Dundas.Charting.WebControl.ChartCallbackManager.CommandPrefix, "resetzoom", _resetParams.Replace("&", "&"));
			args[5] = this.CurrentValue;
			string parameter = String.Format( output, args);
			// During a callback the script goes back through the chart's callback output.
			// Otherwise the helper is tried first, and only when it returns false is an inline
			// script block added to this control's children.
			if (_chart.Page.IsCallback)
			{
				_chart.CallbackManager.AddCallbackOutput("javascript", parameter);
			}
			else
			{
				if (!ChartRenderingHelper.InvokeCallbackMethod(null, _chart, typeof(Dundas.Charting.WebControl.Chart), "ScrollBar" + this.Maximum.ToString(), parameter, true))
				{

					// Render calls this after building the children and before base.Render, so
					// this block is written out with them.
					this.Controls.Add(new LiteralControl("<script type=\"text/javascript\">" + parameter + "</script>"));
				}
			}
		}
		#region Protected methods (Web rendering)

		/// <summary>
		/// Outputs the scroll bar control.
		/// </summary>
		/// <param name="writer">The <see cref="HtmlTextWriter"/> object that receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{

			
			// clear children controls
			this.Controls.Clear();


			// Create controls
			WebControl cont = new WebControl(HtmlTextWriterTag.Div);
			// Root div for all parts; relative so the absolute children are placed against it.
			cont.Style[HtmlTextWriterStyle.Position] =  "relative";
			this.Controls.Add(cont);

			// Parts are added in the order they appear along the bar, which differs per layout:
			// the reset button is last when stacked top to bottom and first when running left to
			// right.
			if(this.IsHorizontal)
			{
				if(this.showSmall())
					cont.Controls.Add(createButton(ScrollbarItem.Start));
				cont.Controls.Add(createButton(ScrollbarItem.Tumb));
				if(this.showSmall())
					cont.Controls.Add(createButton(ScrollbarItem.End));
				if(showReset())
					cont.Controls.Add(createButton(ScrollbarItem.Reset));
			}
			else
			{
				if(showReset())
					cont.Controls.Add(createButton(ScrollbarItem.Reset));
				if(this.showSmall())
					cont.Controls.Add(createButton(ScrollbarItem.Start));
				cont.Controls.Add(createButton(ScrollbarItem.Tumb));
				if(this.showSmall())
					cont.Controls.Add(createButton(ScrollbarItem.End));

			}
			RegistZoomCallback();
			// Border settings are forced to 1px solid, black if no colour is set, just for this
			// output. The finally block restores them so the stored properties are unchanged even
			// if rendering throws.
			Color oldColor = this.BorderColor;
			BorderStyle oldBorderStyle = this.BorderStyle;
			Unit oldBorderSize = this.BorderWidth;
			
			try
			{
				if (this.BorderColor == Color.Empty)
				{
					this.BorderColor = Color.Black;
					this.BorderWidth = (Unit)1;
					this.BorderStyle = BorderStyle.Solid;
				}
				else
				{
					this.BorderWidth = (Unit)1;
					this.BorderStyle = BorderStyle.Solid;
				}
				// Render control
				base.Render(writer);
			}
			finally
			{
				this.BorderColor = oldColor;
				this.BorderWidth = oldBorderSize;
				this.BorderStyle = oldBorderStyle;
			}
			// clear children controls
			this.Controls.Clear();
		}


		#endregion

    }
}
