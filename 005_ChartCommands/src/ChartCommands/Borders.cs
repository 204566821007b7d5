/*
 * Paints chart border skins and reserves room for them. The base painter fills the page colour,
 * draws offset shadows, a rounded back path, optional rivets and two clipped bevel strips, and
 * shrinks the chart-area rectangle by padding plus a share of the border size. Subclasses change
 * only the protected fields in their constructors. The framed variants override DrawBorder to
 * paint twice: first an outer frame in the skin's frame colours, then an inner panel inset by the
 * padding. Between passes they overwrite shared fields and the skin's PageColor, so each call must
 * set its flags first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.UI.WebControls;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// Holds the geometry and flags every style here reads when it draws. Base constructors run
	/// first, so subclass constructors see BorderSize as 15 when they derive padding from it.
	/// </summary>
	internal class BorderStyleBase : BorderPainter
	{
		public BorderStyleBase()
		{
		}

		/// <summary>
		/// Each subclass overrides this with its own encoded identifier passed through
		/// StringDecoder.
		/// </summary>
		public virtual string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒼᓞᓗᓔᓎᓗ");
			}
		}

		/// <summary>
		/// Empty means the style reserves no title slot. Title variants return offsets scaled from
		/// BorderSize instead.
		/// </summary>
		public virtual RectangleF GetTitlePositionInBorder()
		{
			return RectangleF.Empty;
		}

		/// <summary>
		/// Insets the areas rectangle by padding plus 0.7 of BorderSize, or 0.85 on the top. With
		/// BorderSize 15 and no padding that is 10.5 px left, right and bottom, and 12.75 px top,
		/// before the pixels are converted to relative units.
		/// </summary>
		public virtual void AdjustAreasPosition(ChartGraphics graph, ref RectangleF areasRect)
		{
			SizeF startSize = new SizeF(this.StartPadding);
			SizeF endSize = new SizeF(this.EndPadding);
			startSize.Width = startSize.Width + this.BorderSize * 0.7f;
			startSize.Height = startSize.Height + this.BorderSize * 0.85f;
			endSize.Width = endSize.Width + this.BorderSize * 0.7f;
			endSize.Height = endSize.Height + this.BorderSize * 0.7f;
			// Padding and BorderSize are pixel amounts, so they are converted here into the
			// relative space whose bounds the checks below treat as 100.
			startSize = graph.GetRelativeSize(startSize);
			endSize = graph.GetRelativeSize(endSize);
			// A side whose inset exceeds 30 relative units is dropped to zero instead of clamped,
			// so a very small chart keeps its area on that side.
			if (startSize.Width > 30f)
			{
				startSize.Width = 0f;
			}
			if (startSize.Height > 30f)
			{
				startSize.Height = 0f;
			}
			if (endSize.Width > 30f)
			{
				endSize.Width = 0f;
			}
			if (endSize.Height > 30f)
			{
				endSize.Height = 0f;
			}
			areasRect.X = areasRect.X + startSize.Width;
			// Math.Min stops the width from going negative. For example, width 20 with insets 15
			// and 10 gives width 0, not -5.
			areasRect.Width = areasRect.Width - Math.Min(areasRect.Width, startSize.Width + endSize.Width);
			areasRect.Y = areasRect.Y + startSize.Height;
			areasRect.Height = areasRect.Height - Math.Min(areasRect.Height, startSize.Height + endSize.Height);
			if (areasRect.Right > 100f)
			{
				if (areasRect.Width > 100f - areasRect.Right)
				{
					areasRect.Width = areasRect.Width - (100f - areasRect.Right);
				}
				else
				{
					areasRect.X = areasRect.X - (100f - areasRect.Right);
				}
			}
			if (areasRect.Bottom > 100f)
			{
				if (areasRect.Height > 100f - areasRect.Bottom)
				{
					areasRect.Height = areasRect.Height - (100f - areasRect.Bottom);
				}
				else
				{
					areasRect.Y = areasRect.Y - (100f - areasRect.Bottom);
				}
			}
		}

		/// <summary>
		/// Paints in a fixed order, each step over the last: page fill, optional inner shadow, page
		/// shadow, back path, rivets, inset edge, top-left highlight. Clip is reset to an infinite
		/// Region after each clipped step.
		/// </summary>
		public virtual void DrawBorder(ChartGraphics graph, BorderSkinAttributes borderSkin, RectangleF rect, Color backColor, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode, Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor, Color borderColor, int borderWidth, ChartDashStyle borderStyle)
		{
			RectangleF absRect = graph.Round(rect);
			RectangleF drawRect = absRect;
			
			// The factor runs from 0.3 for a black page to 0.7 for a white one. A white page with
			// back colour (200,100,0) gives darkBackColor (140,70,0), and the page shadow then
			// uses 0.9.
			float shadeFactor = 0.3f + 0.4f * (borderSkin.PageColor.R + borderSkin.PageColor.G + (float)borderSkin.PageColor.B) / 765f;
			Color darkBackColor = Color.FromArgb((int)((float)backColor.R * shadeFactor), (int)((float)backColor.G * shadeFactor), (int)((float)backColor.B * shadeFactor));
			shadeFactor += 0.2f;
			Color pageShadowColor = Color.FromArgb((int)((float)borderSkin.PageColor.R * shadeFactor), (int)((float)borderSkin.PageColor.G * shadeFactor), (int)((float)borderSkin.PageColor.B * shadeFactor));
			// Color.Transparent has white RGB with zero alpha, so without this the three-argument
			// FromArgb above would give an opaque light grey shadow.
			if (borderSkin.PageColor == Color.Transparent)
			{
				pageShadowColor = Color.FromArgb(60, 0, 0, 0);
			}
			// Border width is at least 2 px and at most half the rect's width and height, then
			// rounded up. A 20-px-wide rect caps 15 at 10; a 9-px one gives ceil(4.5) = 5.
			float borderSize = this.BorderSize;
			borderSize = Math.Max(borderSize, 2f);
			borderSize = Math.Min(borderSize, rect.Width / 2f);
			borderSize = Math.Min(borderSize, rect.Height / 2f);
			borderSize = (float)Math.Ceiling((double)borderSize);
			using (SolidBrush solidBrush = new SolidBrush(borderSkin.PageColor))
			{
				graph.FillRectangle(solidBrush, rect);
			}
			if (this.HasInnerShadow)
			{
				// Shifted up-left by 0.3 of the border so the inner shadow peeks out on the top
				// and left; collapses to absRect when HasShadow is false.
				drawRect = absRect;
				drawRect.X -= borderSize * 0.3f;
				drawRect.Y -= borderSize * 0.3f;
				drawRect.Width -= borderSize * 0.3f;
				drawRect.Height -= borderSize * 0.3f;
				if (!this.HasShadow)
				{
					drawRect = absRect;
				}
				graph.DrawRoundedRectShadowAbs(drawRect, this.CornerRadii, borderSize, Color.FromArgb(128, Color.Black), borderSkin.PageColor, this.ShadowOpacity);
			}
			drawRect = absRect;
			// Left and top edges move in while right and bottom stay put. The back path below
			// pulls its right and bottom in by the same 0.3 border (4.5 px at size 15), leaving
			// this shadow visible there.
			drawRect.X += borderSize * 0.3f;
			drawRect.Y += borderSize * 0.3f;
			drawRect.Width -= borderSize * 0.3f;
			drawRect.Height -= borderSize * 0.3f;
			if (!this.HasShadow)
			{
				drawRect = absRect;
			}
			graph.DrawRoundedRectShadowAbs(drawRect, this.CornerRadii, borderSize, pageShadowColor, borderSkin.PageColor, this.ShadowOpacity);
			drawRect = absRect;
			drawRect.Width -= borderSize * 0.3f;
			drawRect.Height -= borderSize * 0.3f;
			if (!this.HasShadow)
			{
				drawRect = absRect;
			}
			GraphicsPath backPath = graph.CreateRoundedRectPath(drawRect, this.CornerRadii);
			graph.DrawPathAbs(backPath, backColor, backHatchStyle, backImage, backImageMode, backImageTranspColor, backImageAlign, backGradientType, backGradientEndColor, borderColor, borderWidth, borderStyle, PenAlignment.Inset);
			// The path is disposed only after DrawPathAbs has used it.
			if (backPath != null)
			{
				backPath.Dispose();
			}
			// Four rivets of diameter 0.55 border sit 0.4 border in from the back path's corners:
			// top-left, top-right, bottom-right, bottom-left. At size 15 that is 8.25 px wide, 6
			// px in.
			if (this.DrawRivets)
			{
				RectangleF rivetRect = RectangleF.Empty;
				float rivetOffset = borderSize * 0.4f;
				rivetRect.X = drawRect.X + rivetOffset;
				rivetRect.Y = drawRect.Y + rivetOffset;
				rivetRect.Width = borderSize * 0.55f;
				rivetRect.Height = rivetRect.Width;
				this.DrawRivet(graph, rivetRect);
				rivetRect.X = drawRect.Right - rivetOffset - rivetRect.Width;
				this.DrawRivet(graph, rivetRect);
				rivetRect.X = drawRect.Right - rivetOffset - rivetRect.Width;
				rivetRect.Y = drawRect.Bottom - rivetOffset - rivetRect.Height;
				this.DrawRivet(graph, rivetRect);
				rivetRect.X = drawRect.X + rivetOffset;
				rivetRect.Y = drawRect.Bottom - rivetOffset - rivetRect.Height;
				this.DrawRivet(graph, rivetRect);
			}
			Region clip = null;
			// Region.Complement keeps the part of the inner path outside the outer region. The
			// outer rect is grown by a full border up-left but ends half a border short right and
			// bottom. So the clip is roughly a strip half a border wide inside the right and
			// bottom edges.
			if (this.DrawInsetEdge)
			{
				if (!this.HasShadow)
				{
					drawRect = absRect;
					RectangleF outerRect = new RectangleF(drawRect.X - borderSize, drawRect.Y - borderSize, drawRect.Width + 0.5f * borderSize, drawRect.Height + 0.5f * borderSize);
					GraphicsPath outerPath = graph.CreateRoundedRectPath(outerRect, this.CornerRadii);
					// Both paths are disposed in finally blocks so an exception while building the
					// clip does not leak them.
					try
					{
						clip = new Region(outerPath);
						GraphicsPath innerPath = graph.CreateRoundedRectPath(drawRect, this.CornerRadii);
						try
						{
							clip.Complement(innerPath);
						}
						finally
						{
							if (innerPath != null)
							{
								innerPath.Dispose();
							}
						}
						graph.Clip = clip;
					}
					finally
					{
						if (outerPath != null)
						{
							outerPath.Dispose();
						}
					}
					drawRect = absRect;
					graph.DrawRoundedRectShadowAbs(drawRect, this.CornerRadii, borderSize, Color.Transparent, Color.FromArgb(175, this.HighlightWhite ? Color.White : darkBackColor), 1f);
					// A parameterless Region is infinite, so this lifts the clip for later
					// drawing.
					graph.Clip = new Region();
				}
				else
				{
					drawRect = absRect;
					drawRect.Width -= borderSize * 0.3f;
					drawRect.Height -= borderSize * 0.3f;
					clip = new Region(graph.CreateRoundedRectPath(new RectangleF(drawRect.X - borderSize, drawRect.Y - borderSize, drawRect.Width + 0.5f * borderSize, drawRect.Height + 0.5f * borderSize), this.CornerRadii));
					clip.Complement(graph.CreateRoundedRectPath(drawRect, this.CornerRadii));
					graph.Clip = clip;
					// Growing the rect up-left by half a border moves the shadow's gradient so it
					// falls within the right and bottom strip.
					drawRect.X -= 0.5f * borderSize;
					drawRect.Width += 0.5f * borderSize;
					drawRect.Y -= 0.5f * borderSize;
					drawRect.Height += 0.5f * borderSize;
					graph.DrawRoundedRectShadowAbs(drawRect, this.CornerRadii, borderSize, Color.Transparent, Color.FromArgb(175, this.HighlightWhite ? Color.White : darkBackColor), 1f);
					graph.Clip = new Region();
				}
			}
			drawRect = absRect;
			drawRect.Width -= borderSize * 0.3f;
			drawRect.Height -= borderSize * 0.3f;
			if (!this.HasShadow)
			{
				drawRect = absRect;
			}
			// This rect ends 0.3 border past drawRect on the right and bottom and starts half a
			// border in. Complementing the larger highlightRect and intersecting with drawRect
			// leaves a strip half a border wide along the top and left inside edges.
			clip = new Region(graph.CreateRoundedRectPath(new RectangleF(drawRect.X + borderSize * 0.5f, drawRect.Y + borderSize * 0.5f, drawRect.Width - 0.2f * borderSize, drawRect.Height - 0.2f * borderSize), this.CornerRadii));
			RectangleF highlightRect = drawRect;
			highlightRect.Width += borderSize;
			highlightRect.Height += borderSize;
			clip.Complement(graph.CreateRoundedRectPath(highlightRect, this.CornerRadii));
			clip.Intersect(graph.CreateRoundedRectPath(drawRect, this.CornerRadii));
			graph.Clip = clip;
			// The colours are swapped relative to the inset edge, so the top-left and bottom-right
			// strips contrast as a bevel.
			graph.DrawRoundedRectShadowAbs(highlightRect, this.CornerRadii, borderSize, Color.Transparent, Color.FromArgb(175, this.HighlightWhite ? darkBackColor : Color.White), 1f);
			graph.Clip = new Region();
		}

		/// <summary>
		/// Draws a light ring with a diagonal slash, then the same shapes in translucent black 1 px
		/// down-right, so each rivet looks raised.
		/// </summary>
		private void DrawRivet(ChartGraphics graph, RectangleF rect)
		{
			Pen pen = new Pen(Color.FromArgb(128, 255, 255, 255), 1f);
			graph.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
			graph.DrawLine(pen, rect.X + 2f, rect.Y + rect.Height - 2f, rect.Right - 2f, rect.Y + 2f);
			pen.Dispose();
			pen = new Pen(Color.FromArgb(128, Color.Black), 1f);
			graph.DrawEllipse(pen, rect.X + 1f, rect.Y + 1f, rect.Width, rect.Height);
			graph.DrawLine(pen, rect.X + 3f, rect.Y + rect.Height - 1f, rect.Right - 1f, rect.Y + 3f);
			pen.Dispose();
			pen = null;
		}

		/// <summary>
		/// When false, every offset rectangle in DrawBorder collapses back to absRect, so no shadow
		/// or inner-shadow offset shows.
		/// </summary>
		public virtual bool HasShadow
		{
			get
			{
				return true;
			}
		}

		protected bool HasInnerShadow;

		protected bool DrawRivets;

		/// <summary>
		/// Border thickness in pixels. DrawBorder clamps it per call, and the padding formulas here
		/// scale from it.
		/// </summary>
		protected float BorderSize = 15f;

		protected float ShadowOpacity = 0.9f;

		protected bool HighlightWhite = true;

		protected bool DrawInsetEdge = true;

		/// <summary>
		/// Eight values passed unchanged to CreateRoundedRectPath for every rounded shape of one
		/// pass.
		/// </summary>
		protected float[] CornerRadii = new float[]
		{
			15f,
			15f,
			15f,
			15f,
			15f,
			15f,
			15f,
			15f
		};

		/// <summary>
		/// Pixel insets for the top-left (Start) and bottom-right (End) sides. They are used both
		/// for chart-area layout and for placing the framed inner panel.
		/// </summary>
		protected SizeF StartPadding = SizeF.Empty;

		protected SizeF EndPadding = SizeF.Empty;
	}
	
	/// <summary>
	/// The base look with a dark rather than white inset edge.
	/// </summary>
	internal class ShadowBorderStyle : ChartCommands.BorderStyleBase
	{
		public ShadowBorderStyle() : base()
		{
			HighlightWhite = false;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒻᓊᓒᓜᓎᓍ");
			}
		}

		public override bool HasShadow
		{
			get
			{
				return true;
			}
		}
	}
	
	/// <summary>
	/// Pads 0.8 border (12 px) on every side and turns off the offset shadows.
	/// </summary>
	internal class FramedBorderStyle : ShadowBorderStyle
	{
		public FramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.BorderSize * 0.8f, base.BorderSize * 0.8f);
			base.EndPadding = new SizeF(base.BorderSize * 0.8f, base.BorderSize * 0.8f);
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒚ");
			}
		}

		/// <summary>
		/// Draws the outer frame with the skin's Frame* colours, then an inner panel with the
		/// caller's colours inset by the padding. The flags are set at the start of each call
		/// because the inner pass leaves them changed.
		/// </summary>
		public override void DrawBorder(ChartGraphics graph, BorderSkinAttributes borderSkin, RectangleF rect, Color backColor, ChartHatchStyle backHatchStyle, string backImage, ChartImageWrapMode backImageMode, Color backImageTranspColor, ChartImageAlign backImageAlign, GradientType backGradientType, Color backGradientEndColor, Color borderColor, int borderWidth, ChartDashStyle borderStyle)
		{
			base.DrawInsetEdge = true;
			base.HighlightWhite = false;
			base.ShadowOpacity = 0.9f;
			base.HasInnerShadow = false;
			// Rivets are saved and cleared so they appear only on the inner panel.
			bool drawRivets = base.DrawRivets;
			base.DrawRivets = false;
			base.DrawBorder(graph, borderSkin, rect, borderSkin.FrameBackColor, borderSkin.FrameBackHatchStyle, borderSkin.FrameBackImage, borderSkin.FrameBackImageMode, borderSkin.FrameBackImageTranspColor, borderSkin.FrameBackImageAlign, borderSkin.FrameBackGradientType, borderSkin.FrameBackGradientEndColor, borderSkin.FrameBorderColor, borderSkin.FrameBorderWidth, borderSkin.FrameBorderStyle);
			base.DrawRivets = drawRivets;
			// For a 400x300 rect at the origin with 12 px padding, the inner panel is
			// (12,12,376,276). It is skipped entirely when either side is not positive.
			rect.X += base.StartPadding.Width;
			rect.Y += base.StartPadding.Height;
			rect.Width -= base.EndPadding.Width + base.StartPadding.Width;
			rect.Height -= base.EndPadding.Height + base.StartPadding.Height;
			if (rect.Width > 0f && rect.Height > 0f)
			{
				float[] savedRadii = new float[8];
				// The outer radii are copied so they can be put back after the inner pass swaps in
				// InnerCornerRadii.
				savedRadii = (float[])base.CornerRadii.Clone();
				base.CornerRadii = this.InnerCornerRadii;
				base.DrawInsetEdge = false;
				base.HighlightWhite = true;
				base.HasInnerShadow = true;
				base.ShadowOpacity = 1.4f;
				Color pageColor = borderSkin.PageColor;
				// A transparent page keeps the inner pass from filling over the frame and selects
				// the base's fixed translucent shadow colour.
				borderSkin.PageColor = Color.Transparent;
				base.DrawBorder(graph, borderSkin, rect, backColor, backHatchStyle, backImage, backImageMode, backImageTranspColor, backImageAlign, backGradientType, backGradientEndColor, borderColor, borderWidth, borderStyle);
				borderSkin.PageColor = pageColor;
				base.CornerRadii = savedRadii;
			}
		}

		public override bool HasShadow
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Corner radii for the inner panel only; the outer frame uses CornerRadii.
		/// </summary>
		protected float[] InnerCornerRadii = new float[]
		{
			15f,
			15f,
			15f,
			15f,
			15f,
			15f,
			15f,
			15f
		};
	}

	/// <summary>
	/// Raises top padding to 2 borders (30 px) for a title. Its title slot at size 15 is (3.75,
	/// 3.75, 3.75, 24).
	/// </summary>
	internal class TitleFramedBorderStyle : ChartCommands.FramedBorderStyle
	{
		public TitleFramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.StartPadding.Width, base.BorderSize * 2f);
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒚ");
			}
		}

		public override RectangleF GetTitlePositionInBorder()
		{
			return new RectangleF(base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 1.6f);
		}
	}
	
	/// <summary>
	/// Assigns the same array to both radii fields, so the frame and panel share one corner
	/// pattern.
	/// </summary>
	internal class EdgeFramedBorderStyle : FramedBorderStyle
	{
		public EdgeFramedBorderStyle()
		{
			float[] radii = new float[]
			{
				15f,
				15f,
				15f,
				1f,
				1f,
				1f,
				1f,
				15f
			};
			base.CornerRadii = radii;
			base.InnerCornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒛ");
			}
		}
	}
	
	internal class EdgeTitleFramedBorderStyle : ChartCommands.EdgeFramedBorderStyle
	{
		public EdgeTitleFramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.StartPadding.Width, base.BorderSize * 2f);
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒛ");
			}
		}

		public override RectangleF GetTitlePositionInBorder()
		{
			return new RectangleF(base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 1.6f);
		}
	}
	
	/// <summary>
	/// Near-square corners on both frame and panel.
	/// </summary>
	internal class PlainFramedBorderStyle : ChartCommands.FramedBorderStyle
	{
		public PlainFramedBorderStyle()
		{
			float[] radii = new float[]
			{
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f
			};
			base.CornerRadii = radii;
			base.InnerCornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒜ");
			}
		}
	}
	
	internal class PlainTitleFramedBorderStyle : ChartCommands.PlainFramedBorderStyle
	{
		public PlainTitleFramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.StartPadding.Width, base.BorderSize * 2f);
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒜ");
			}
		}

		public override RectangleF GetTitlePositionInBorder()
		{
			return new RectangleF(base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 1.6f);
		}
	}
	
	/// <summary>
	/// Only the outer frame is squared; the inner panel keeps the inherited rounded radii.
	/// </summary>
	internal class SquareFramedBorderStyle : ChartCommands.FramedBorderStyle
	{
		public SquareFramedBorderStyle()
		{
			float[] radii = new float[]
			{
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f
			};
			base.CornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒝ");
			}
		}
	}
	 
	internal class SquareTitleFramedBorderStyle : ChartCommands.SquareFramedBorderStyle
	{
		public SquareTitleFramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.StartPadding.Width, base.BorderSize * 2f);
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒝ");
			}
		}

		public override RectangleF GetTitlePositionInBorder()
		{
			return new RectangleF(base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 1.6f);
		}
	}
	
	/// <summary>
	/// Enables rivets, which DrawBorder draws only on the inner panel.
	/// </summary>
	internal class DoubleFramedBorderStyle : ChartCommands.FramedBorderStyle
	{
		public DoubleFramedBorderStyle()
		{
			bool drawRivets = true;
			base.DrawRivets = drawRivets;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒞ");
			}
		}
	}
	
	internal class DoubleTitleFramedBorderStyle : ChartCommands.DoubleFramedBorderStyle
	{
		public DoubleTitleFramedBorderStyle()
		{
			base.StartPadding = new SizeF(base.StartPadding.Width, base.BorderSize * 2f);
			bool drawRivets = true;
			base.DrawRivets = drawRivets;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒞ");
			}
		}

		public override RectangleF GetTitlePositionInBorder()
		{
			return new RectangleF(base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 0.25f, base.BorderSize * 1.6f);
		}
	}
	
	/// <summary>
	/// Rounded outer frame around a near-square inner panel.
	/// </summary>
	internal class FlatFramedBorderStyle : ChartCommands.FramedBorderStyle
	{
		public FlatFramedBorderStyle()
		{
			float[] radii = new float[]
			{
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f
			};
			base.InnerCornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓑᓒᓗᒟ");
			}
		}
	}
	
	internal class ThinLeftTitleBorderStyle : ChartCommands.TitleFramedBorderStyle
	{
		public ThinLeftTitleBorderStyle()
		{
			// Zero right padding lets the inner panel run to the frame's right edge.
			base.EndPadding = new SizeF(0f, base.EndPadding.Height);
			float[] radii = new float[]
			{
				15f,
				1f,
				1f,
				1f,
				1f,
				15f,
				15f,
				15f
			};
			base.InnerCornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒠ");
			}
		}
	}

	internal class ThinSideTitleBorderStyle : ChartCommands.TitleFramedBorderStyle
	{
		public ThinSideTitleBorderStyle()
		{
			// Zero left and right padding makes the panel span the full frame width, leaving only
			// top and bottom frame bands.
			base.StartPadding = new SizeF(0f, base.StartPadding.Height);
			base.EndPadding = new SizeF(0f, base.EndPadding.Height);
			float[] radii = new float[]
			{
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f,
				1f
			};
			base.InnerCornerRadii = radii;
		}

		public override string Name
		{
			get
			{
				return ChartCommands.StringDecoder.Decode("ᒯᓛᓊᓖᓎᒽᓒᓝᓕᓎᒡ");
			}
		}
	}
}
