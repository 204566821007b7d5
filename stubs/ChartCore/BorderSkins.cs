// Stand-in for the chart engine's border skins: the border type as the skins (ChartCommands' Borders.cs,
// TitleBorder) implement it, the skin registry (BorderSkinFactory) that holds them by their names, the
// skin's frame settings, and the chart's drawing of its skin around the picture.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dundas.Charting.WebControl
{
	/// <summary>A border skin: the engine's border type.</summary>
	internal interface BorderPainter : Borders3D.IBorderType { }

	public enum ChartImageWrapMode { Tile, TileFlipX, TileFlipXY, TileFlipY, Unscaled, Scaled }

	public enum ChartImageAlign { TopLeft, Top, TopRight, Right, BottomRight, Bottom, BottomLeft, Left, Center }

	public partial class BorderSkinAttributes
	{
		public ChartHatchStyle FrameBackHatchStyle { get; set; } = ChartHatchStyle.None;
		public string FrameBackImage { get; set; } = "";
		public ChartImageWrapMode FrameBackImageMode { get; set; } = ChartImageWrapMode.Tile;
		public Color FrameBackImageTranspColor { get; set; } = Color.Empty;
		public ChartImageAlign FrameBackImageAlign { get; set; } = ChartImageAlign.TopLeft;
		public GradientType FrameBackGradientType { get; set; } = GradientType.None;
		public ChartDashStyle FrameBorderStyle { get; set; } = ChartDashStyle.NotSet;
	}

	internal partial class BorderSkinFactory
	{
		/// <summary>Registers the skins by the names they give.</summary>
		internal BorderSkinFactory()
		{
			foreach (BorderPainter skin in new BorderPainter[] {
				new ChartCommands.BorderStyleBase(), new ChartCommands.ShadowBorderStyle(), new ChartCommands.FramedBorderStyle(),
				new ChartCommands.TitleFramedBorderStyle(), new ChartCommands.EdgeFramedBorderStyle(), new ChartCommands.EdgeTitleFramedBorderStyle(),
				new ChartCommands.PlainFramedBorderStyle(), new ChartCommands.PlainTitleFramedBorderStyle(), new ChartCommands.SquareFramedBorderStyle(),
				new ChartCommands.SquareTitleFramedBorderStyle(), new ChartCommands.DoubleFramedBorderStyle(), new ChartCommands.DoubleTitleFramedBorderStyle(),
				new ChartCommands.FlatFramedBorderStyle(), new ChartCommands.ThinLeftTitleBorderStyle(), new ChartCommands.ThinSideTitleBorderStyle(),
				new ChartCommands.TitleBorder() })
				skins[skin.Name] = skin;
		}
	}

	public partial class Chart
	{
		BorderPainter GetBorderSkin()
		{
			return BorderSkin.SkinStyle == BorderSkinStyle.None ? null : Common.ContentFactory.GetSkin(BorderSkin.SkinStyle.ToString());
		}

		/// <summary>Draws the chart's border skin (found by its style's name) over the whole picture, the chart's back colour inside it.</summary>
		internal void DrawBorderSkin(Graphics g)
		{
			BorderPainter skin = GetBorderSkin();
			if (skin != null)
				skin.DrawBorder(new ChartGraphics(Common) { Graphics = g }, BorderSkin, new RectangleF(0, 0, PixelWidthOf() - 1, PixelHeightOf() - 1),
					BackColor.IsEmpty ? Color.White : BackColor, ChartHatchStyle.None, "", ChartImageWrapMode.Tile, Color.Empty, ChartImageAlign.TopLeft,
					GradientType.None, Color.Empty, BorderLineColor, BorderLineWidth, BorderLineStyle);
		}

		/// <summary>The plot rectangle moved inside the border skin.</summary>
		internal Rectangle AdjustForBorderSkin(Rectangle plot)
		{
			BorderPainter skin = GetBorderSkin();
			if (skin == null)
				return plot;
			var graph = new ChartGraphics(Common);
			RectangleF area = graph.GetRelativeRectangle(plot);
			skin.AdjustAreasPosition(graph, ref area);
			return Rectangle.Round(graph.GetAbsoluteRectangle(area));
		}
	}
}

// The engine's border namespace, which the chart types import.
namespace Dundas.Charting.WebControl.Borders { }
