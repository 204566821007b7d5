using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace Dundas.Charting.WebControl.Borders3D
{
	#region 3DBorderTypes interfaces

	/// <summary>
	/// Implementations both draw the border and report the space it takes. DrawBorder receives the
	/// area's background, image, gradient and border settings as well as the skin.
	/// AdjustAreasPosition changes areasRect in place through ref, so callers must read the updated
	/// value. GetTitlePositionInBorder takes no arguments, so the title position can only come from
	/// state the implementation holds.
	/// </summary>
	internal interface IBorderType
	{
		/// <summary>
		/// Border type name.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Draws chart area 3D like border.
		/// </summary>
		/// <param name="graph">Graph object.</param>
		/// <param name="borderSkin">Border skin attributes.</param>
		/// <param name="rect">Border rectangle.</param>
		/// <param name="backColor">Chart area background color.</param>
		/// <param name="backHatchStyle">Chart area background hatch style.</param>
		/// <param name="backImage">Chart are background image.</param>
		/// <param name="backImageMode">Background image drawing mode.</param>
		/// <param name="backImageTranspColor">Background image transparent color.</param>
		/// <param name="backImageAlign">Backgound image alignment.</param>
		/// <param name="backGradientType">Background Type of gradient.</param>
		/// <param name="backGradientEndColor">End gradient color.</param>
		/// <param name="borderColor">Chart area border color.</param>
		/// <param name="borderWidth">Chart area border width.</param>
		/// <param name="borderStyle">Chart area border style.</param>
		void DrawBorder(
			ChartGraphics graph,
			BorderSkinAttributes borderSkin,
			RectangleF rect,
			Color backColor,
			ChartHatchStyle backHatchStyle,
			string backImage,
			ChartImageWrapMode backImageMode,
			Color backImageTranspColor,
			ChartImageAlign backImageAlign,
			GradientType backGradientType,
			Color backGradientEndColor,
			Color borderColor,
			int borderWidth,
			ChartDashStyle borderStyle );

		/// <summary>
		/// When border 3D type is set to other than none adjusts chart area for the border.
		/// </summary>
		/// <param name="graph">Chart graphics object.</param>
		/// <param name="areasRect">Chart area plot position to adjust to 3D.</param>
		void AdjustAreasPosition( ChartGraphics graph, ref RectangleF areasRect );

		/// <summary>
		/// Returns position for the chart title when this border type is used.
		/// </summary>
		/// <returns>Title absolute position in border.</returns>
		RectangleF GetTitlePositionInBorder();

		/// <summary>
		/// Returns true if border contains shadow,
		/// </summary>
		bool HasShadow { get; }
	}

	#endregion
}
