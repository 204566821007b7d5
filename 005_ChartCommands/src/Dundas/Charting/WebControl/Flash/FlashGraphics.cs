using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Design;
using Dundas.Charting.WebControl;
using System.Windows.Forms;
using System.IO;
using System.Web.UI;
using System.Web;
using Microsoft.Win32;

namespace Dundas.Charting.WebControl.Flash
{
    /// <summary>
    /// Provides an interface for rendering using generic (GDI+ like) graphics.
    /// </summary>
    internal class FlashGraphics : IChartRenderingEngine, IChartAnimationEngine
    {
        #region Fields

        // Reference to graphics 
        private Graphics graphics = null;

        // Reference to the CommonElements object
        private CommonElements common;

        // Image size used when the animation is created
        Size pictureSize = Size.Empty;

        /// <summary>
        /// Writes the movie; created only by Open, so every draw method requires Open to have been
        /// called first.
        /// </summary>
        FlashUtility flash;
        GradientType gradientType;
        Color grdientBrushColor = Color.Empty;
        Color grdientBrushSecondColor = Color.Empty;

        /// <summary>
        /// Textured fills tile the image by default; DrawImageA clears this flag for one call so an
        /// image is stretched once instead of repeated.
        /// </summary>
        bool tileTextureImage = true;

        // Used when animation is drawn. Characters are inverted one by one.
        int removeAnimatedCharacter = -1;


        #endregion

        #region Constructors

        /// <summary>
        /// Disables parameterless constructor.
        /// </summary>
        private FlashGraphics()
        {
        }

        /// <summary>
        /// Rendering class constructor. 
        /// </summary>
        /// <param name="common">Reference to the Common object.</param>
        public FlashGraphics(CommonElements common)
        {
            // The animation manager reached through common supplies the frame rate and frame
            // counts, so this must not be null before Close or any animated draw.
            this.common = common;
        }

        #endregion

        #region IChartRenderingEngine Members

        /// <summary>
        /// Gets or sets the world transformation matrix used for drawing.
        /// </summary>
        public Matrix Transform
        {
            get
            {
                return this.graphics.Transform;
            }
            set
            {
                this.graphics.Transform = value;
            }
        }

        /// <summary>
        /// Gets or sets the value specifying the smoothing mode.
        /// </summary>
        public SmoothingMode SmoothingMode
        {
            get
            {
                return graphics.SmoothingMode;
            }
            set
            {
                graphics.SmoothingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the text rendering mode.
        /// </summary>
        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get
            {
                return graphics.TextRenderingHint;
            }
            set
            {
                graphics.TextRenderingHint = value;
            }
        }

        /// <summary>
        /// Gets or sets clipping region.
        /// </summary>
        public Region Clip
        {
            get
            {
                return graphics.Clip;
            }
            set
            {
                graphics.Clip = value;
            }
        }

        /// <summary>
        /// Gets or sets Graphics.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return graphics;
            }
            set
            {
                graphics = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the clipping region is empty.
        /// </summary>
        public bool IsClipEmpty
        {
            get
            {
                return graphics.IsClipEmpty;
            }
        }



        #region Draw Methods

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="pen">Pen to draw with.</param>
        /// <param name="path">Path to draw.</param>
        public void DrawPath(Pen pen, GraphicsPath path)
        {
            // Dashed pens are outlined with Widen and filled as solid shapes, because the movie
            // writer takes only a color and an integer width.
            if (pen.DashStyle != DashStyle.Solid)
            {
                // Create new path and add given path to it
                try
                {
                    using (GraphicsPath pathCopy = new GraphicsPath())
                    {
                        pathCopy.AddPath(path, false);

                        // Widen is skipped when ChartGraphics.CanUseWiden rejects the path; the
                        // unwidened copy is then filled as it is.
                        if (ChartGraphics.CanUseWiden(pathCopy))
                        {
                            pathCopy.Widen(pen);
                        }

                        using (Brush brush = new SolidBrush(pen.Color))
                        {
                            this.FillPath(brush, pathCopy);
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // The width is truncated to an int, so a 0.5 pixel pen is passed as width 0.
                flash.DrawPath(pen.Color, (int)pen.Width, path, graphics.Transform);
            }
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">Pen object that is used to draw a line.</param>
        /// <param name="pt1">Start position of the line.</param>
        /// <param name="pt2">End position of the line.</param>
        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            // Lines are always filled as a widened outline, never stroked, so dashed and solid
            // lines go through the same path.
            using (GraphicsPath linePath = FlashGraphics.GetWidenLinePath(pen, pt1, pt2))
            {
                using (SolidBrush brush = new SolidBrush(pen.Color))
                {
                    this.FillPath(brush, linePath);
                }
            }
        }

        /// <summary>
        /// Draws a straight line.
        /// </summary>
        /// <param name="pen">Pen used to render the line.</param>
        /// <param name="x1">The x-coordinate of the start point.</param>
        /// <param name="y1">The y-coordinate of the start point.</param>
        /// <param name="x2">The x-coordinate of the end point.</param>
        /// <param name="y2">The y-coordinate of the end point.</param>
        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            this.DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
        }

        /// <summary>
        /// Draws the specified Image object at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The Image object to draw.</param>
        /// <param name="rect">The size and location to draw.</param>
        public void DrawImage(Image image, RectangleF rect)
        {
            // Images are written as a rectangle fill with the image as texture; no fill color or
            // gradient is used.
            flash.FillRectangle(Color.Empty,
                new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height),
                GradientType.None,
                Color.Empty,
                image,
                false,
                graphics.Transform);
        }

        /// <summary>
        /// Draws the specified portion of the specified Image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The Image object to draw.</param>
        /// <param name="destRect">Rectangle structure that specifies the location and size of the drawn image.</param>
        /// <param name="srcX">The x-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcY">The y-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcWidth">The width of the portion of the source image to draw.</param>
        /// <param name="srcHeight">The height of the portion of the source image to draw.</param>
        /// <param name="srcUnit">Member of the GraphicsUnit enumeration that specifies the units of measure used to determine the source rectangle.</param>
        /// <param name="imageAttrs">ImageAttributes that specifies recoloring and gamma information for the image object</param>
        public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
        {
            // The source rectangle, unit and image attributes are ignored; the whole image fills
            // destRect.
            flash.FillRectangle(Color.Empty,
                destRect,
                GradientType.None,
                Color.Empty,
                image,
                false,
                graphics.Transform);
        }

        /// <summary>
        /// Draws the specified portion of the specified Image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The Image object to draw.</param>
        /// <param name="destRect">Rectangle structure that specifies the location and size of the drawn image.</param>
        /// <param name="srcX">The x-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcY">The y-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcWidth">The width of the portion of the source image to draw.</param>
        /// <param name="srcHeight">The height of the portion of the source image to draw.</param>
        /// <param name="srcUnit">Member of the GraphicsUnit enumeration that specifies the units of measure used to determine the source rectangle.</param>
        /// <param name="imageAttr">ImageAttributes that specifies recoloring and gamma information for the image object</param>
        public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttr)
        {
            this.DrawImage(image, destRect, (float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight, srcUnit, imageAttr);
        }

        /// <summary>
        /// Draws the specified ellipse.
        /// </summary>
        /// <param name="pen">Pen used to render the ellipse.</param>
        /// <param name="rect">A RectangleF structure that defines the boundaries of the ellipse.</param>
        public void DrawEllipse(Pen pen, RectangleF rect)
        {
            this.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
        /// <summary>
        /// Draws the specified ellipse.
        /// </summary>
        /// <param name="pen">Pen used to render the ellipse.</param>
        /// <param name="x">The x-coordinate of the upper-left corner.</param>
        /// <param name="y">The y-coordinate of the upper-left corner.</param>
        /// <param name="width">Width of the ellipse.</param>
        /// <param name="height">Height of the ellipse.</param>
        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(x, y, width, height);
                this.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Draws a cardinal spline through an array of PointF structures.
        /// </summary>
        /// <param name="pen">Pen used to render the curve.</param>
        /// <param name="points">Array of points that define the curve.</param>
        /// <param name="offset">Offset of the first point of the curve from the start of the array.</param>
        /// <param name="numberOfSegments">Number of segments between the first point and the last point of the curve.</param>
        /// <param name="tension">Single value that specifies the tension of the curve.</param>
        public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddCurve(points, offset, numberOfSegments, tension);
                this.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Draws the polygon defined by an array of points.
        /// </summary>
        /// <param name="pen">Pen to render the polygon with.</param>
        /// <param name="points">Array of PointF structures representing the vertices of the polygon.</param>
        public void DrawPolygon(Pen pen, PointF[] points)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(points);
                this.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Draws the given string.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <param name="brush">Brush object that is used to draw a string.</param>
        /// <param name="layoutRectangle">Rectangle that specifies the drawing boundaries of a text.</param>
        /// <param name="format">StringFormat that specifies output formatting attributes.</param>
        public void DrawString
            (
            string s,
            Font font,
            Brush brush,
            RectangleF layoutRectangle,
            StringFormat format
            )
        {
            // Blank or whitespace-only text draws nothing; a null string throws here.
            if(s.Trim().Length == 0)
                return;

            using (GraphicsPath graphPath = new GraphicsPath())
            {
                // AddString expects the em size in world units, so points are converted with the
                // vertical DPI. Example: 10 pt at 96 DPI gives round(10 * 96 / 72) = 13.
                int emSize = (int) Math.Round(font.SizeInPoints * (graphics.DpiY / 72d));
                graphPath.AddString(s, font.FontFamily, (int)font.Style, emSize, layoutRectangle, format);

                // With LineLimit set, a layout rectangle shorter than one line yields no glyphs.
                // The flag is then cleared with XOR and the text added again so it still shows.
                // This changes the caller's StringFormat object.
                if (graphPath.PointCount == 0 && (format.FormatFlags & StringFormatFlags.LineLimit) == StringFormatFlags.LineLimit)
                {
                    // Draw text without LineLimit flag.
                    format.FormatFlags ^= StringFormatFlags.LineLimit;
                    graphPath.AddString(s, font.FontFamily, (int)font.Style, emSize, layoutRectangle, format);

                }

                // Text becomes filled glyph outlines in one color taken from the brush; for other
                // brush types that color is Color.Empty.
                flash.FillPath(GetColorFromBrush(brush), graphPath, graphics.Transform);
                
            }

        }

        /// <summary>
        /// Draws a given string.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <param name="brush">Brush object that is used to draw a string.</param>
        /// <param name="point">Point that specifies upper-left corner of a string.</param>
        /// <param name="format">StringFormat that specifies output formatting attributes.</param>
        public void DrawString
            (
            string s,
            Font font,
            Brush brush,
            PointF point,
            StringFormat format
            )
        {
            if(s.Trim().Length == 0)
                return;
           
            using (GraphicsPath graphPath = new GraphicsPath())
            {
                // Same points-to-pixels em size as the rectangle overload, but with no retry
                // because a point layout is not clipped by LineLimit.
                int emSize = (int) Math.Round(font.SizeInPoints * (graphics.DpiY / 72d));
                graphPath.AddString(s, font.FontFamily, (int)font.Style, emSize, point, format);
                flash.FillPath(GetColorFromBrush(brush), graphPath, graphics.Transform);
            }
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        /// <param name="pen">Pen used to draw the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="width">Width of the rectangle to draw.</param>
        /// <param name="height">Height of the rectangle to draw.</param>
        public void DrawRectangle(Pen pen, int x, int y, int width, int height)
        {
            this.DrawRectangle(pen, (float)x, (float)y, (float)width, (float)height);
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        /// <param name="pen">Pen used to draw the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="width">Width of the rectangle to draw.</param>
        /// <param name="height">Height of the rectangle to draw.</param>
        public void DrawRectangle(Pen pen, float x, float y, float width, float height)
        {
            RectangleF resultRect = new RectangleF(x, y, width, height);
            // Inset moves the stroke inside the bounds by half the pen width, Outset moves it
            // outside. Example: a 4 px inset pen on a 100 x 50 box gives 96 x 46 starting at (2,
            // 2).
            if (pen.Alignment == PenAlignment.Inset)
            {
                resultRect.Inflate(-pen.Width / 2f, -pen.Width / 2f);
            }
            else if (pen.Alignment == PenAlignment.Outset)
            {
                resultRect.Inflate(pen.Width / 2f, pen.Width / 2f);
            }

            // Dashed borders become four widened lines, so the corners are not joined as one
            // outline.
            if (pen.DashStyle != DashStyle.Solid)
            {
                // Draw borders in case it is a dashed style
                this.DrawLine(pen,
                    resultRect.X,
                    resultRect.Y,
                    resultRect.Right,
                    resultRect.Y);
                this.DrawLine(pen,
                    resultRect.Right,
                    resultRect.Y,
                    resultRect.Right,
                    resultRect.Bottom);
                this.DrawLine(pen,
                    resultRect.Right,
                    resultRect.Bottom,
                    resultRect.Left,
                    resultRect.Bottom);
                this.DrawLine(pen,
                    resultRect.Left,
                    resultRect.Bottom,
                    resultRect.X,
                    resultRect.Y);
            }
            else
            {
                // Solid borders go to the writer with the width truncated to an int.
                flash.DrawRectangle(pen.Color, (int)pen.Width, resultRect, graphics.Transform);
            }
        }

        /// <summary>
        /// Draws the outline of a pie section.
        /// </summary>
        /// <param name="pen">Pen that is used to draw an outline.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of a rectangle that defines a pie.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of a rectangle that defines a pie.</param>
        /// <param name="width">Width of a pie.</param>
        /// <param name="height">Height of a pie.</param>
        /// <param name="startAngle">Start angle of a pie in degrees.</param>
        /// <param name="sweepAngle">Angle between start angle and end of pie in degrees.</param>
        public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPie(x, y, width, height, startAngle, sweepAngle);
                this.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a rectangle.
        /// </summary>
        /// <param name="pen">Pen that determines the color, width, and style of the arc.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="width">Width of the rectangle that defines the ellipse.</param>
        /// <param name="height">Height of the rectangle that defines the ellipse.</param>
        /// <param name="startAngle">Angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
        /// <param name="sweepAngle">Angle measured in degrees clockwise from the startAngle parameter to ending point of the arc.</param>
        public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(x, y, width, height, startAngle, sweepAngle);
                this.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Draws a series of line segments that connect an array of PointF structures.
        /// </summary>
        /// <param name="pen">Pen used to draw the line segments.</param>
        /// <param name="points">Array of PointF structures that represent the vertices of the line segments.</param>
        public void DrawLines(Pen pen, PointF[] points)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddLines(points);
                this.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Fills the interior of the specified path.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="path">The path to fill.</param>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            if (brush is SolidBrush)
            {
                // Solid fills pass the color only, with no image and no gradient.
                flash.FillPath(((SolidBrush)brush).Color, path, GradientType.None, Color.Empty, (Image)null, false, graphics.Transform);
            }
            else if (brush is TextureBrush)
            {
                // Texture fills use White as the base color and tile the brush image.
                flash.FillPath(Color.White, path, GradientType.None, Color.Empty, ((TextureBrush)brush).Image, true, graphics.Transform);
            }
            else if (brush is HatchBrush)
            {
                // Hatch brushes are drawn into an 8 x 8 bitmap, and that bitmap is tiled as a
                // texture. The shape is placed with the chart transform, as the other fills are.
                Bitmap hatch = new Bitmap(8, 8);
                Graphics newGraph = Graphics.FromImage(hatch);
                newGraph.FillRectangle(brush, 0f, 0f, hatch.Width, hatch.Height);
                flash.FillPath(Color.White, path, GradientType.None, Color.Empty, hatch, true, graphics.Transform);
                newGraph.Dispose();
                hatch.Dispose();
            }
            else if (brush is LinearGradientBrush || brush is PathGradientBrush)
            {
                // Gradient brushes are not read. The colors and type come from the last
                // SetGradient call, so SetGradient must come before a gradient fill.
                flash.FillPath(this.grdientBrushColor, path, gradientType, this.grdientBrushSecondColor, null, false, graphics.Transform);
            }
        }


        /// <summary>
        /// Fills the interior of the ellipse.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="rect">A RectangleF structure that defines the boundaries of the ellipse.</param>
        public void FillEllipse(Brush brush, RectangleF rect)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(rect);
                this.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Fills the interior of a Region object.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="region">A Region object to fill.</param>
        public void FillRegion(Brush brush, Region region)
        {
        }

        /// <summary>
        /// Fills the interior of the rectangle specified by a pair of coordinates, a width and a height.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="rect">A RectangleF structure that defines the boundaries of the rectangle.</param>
        public void FillRectangle(Brush brush, RectangleF rect)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddRectangle(rect);
                this.FillPath(brush, path);
            }
        }
        /// <summary>
        /// Fills the interior of the rectangle specified by a pair of coordinates, a width and a height.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to be filled.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to be filled.</param>
        /// <param name="width">Width of the rectangle to be filled.</param>
        /// <param name="height">Height of the rectangle to be filled.</param>
        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            this.FillRectangle(brush, new RectangleF(x, y, width, height));
        }
        /// <summary>
        /// Fills the interior of the polygon defined by an array of points.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="points">Array of PointF structures that represent the vertices of the polygon to fill.</param>
        public void FillPolygon(Brush brush, PointF[] points)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(points);
                this.FillPath(brush, path);
            }
        }
        /// <summary>
        /// Fills the interior of a pie section.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of a rectangle that defines a pie.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of a rectangle that defines a pie.</param>
        /// <param name="width">Width of a pie.</param>
        /// <param name="height">Height of a pie.</param>
        /// <param name="startAngle">Start angle of a pie in degrees.</param>
        /// <param name="sweepAngle">Angle between start angle and end of pie in degrees.</param>
        public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPie(x, y, width, height, startAngle, sweepAngle);
                this.FillPath(brush, path);
            }
        }

        private void DrawPathA(int id, Pen pen, ColorA color, ValueA positionX, ValueA positionY, GraphicsPath startPath, GraphicsPath endPath)
        {
            // Only when the position is not animated is a constant color given a slightly
            // different start, through CheckAnimatedColor. The writer then always gets two
            // distinct morph colors.
            if (positionX.StartTime == positionX.EndTime)
            {
                // if drawing morphing shape no need to prevent
                // undefined viewer bug
                color = this.CheckAnimatedColor(color);
            }

            bool drawFirst = true;
            bool crossFade = false;

            // A color change that happens wholly before or wholly after the move cannot be one
            // morph. It is split into two shapes: a static one that fades, and a colorless one
            // that moves.
            if (color.StartColor != color.EndColor &&
                color.StartTime != color.EndTime &&
                positionX.StartTime != positionX.EndTime)
            {
                if (color.StartTime >= positionX.EndTime)
                {
                    crossFade = true;
                }
                if (color.EndTime <= positionX.StartTime)
                {
                    crossFade = true;
                    drawFirst = false;
                }

                if (crossFade)
                {
                    // The two halves take consecutive ids, and each names the other through
                    // removeAnimatedCharacter so one replaces the other.
                    int id1 = id;
                    int id2 = id + 1;

                    this.removeAnimatedCharacter = drawFirst ? id2 : -1;

                    // Zero start and end times make the first half static. It is drawn at the end
                    // shape if the fade comes after the move, or at the start shape if it comes
                    // before.
                    ValueA positions = new ValueA();
                    positions.StartTime = 0;
                    positions.EndTime = 0;
                    positions.StartValue = positionX.StartValue;
                    positions.EndValue = positionX.EndValue;

                    this.DrawPathA(id1, pen, color, positions, positions, drawFirst ? endPath : startPath, drawFirst ? endPath : startPath);

                    this.removeAnimatedCharacter = !drawFirst ? id1 : -1;

                    // The second half keeps one fixed color, the one shown while it moves: the
                    // start color before a later fade, the end color after an earlier one.
                    ColorA color2 = new ColorA();
                    color2.StartTime = 0;
                    color2.EndTime = 0;
                    color2.StartColor = drawFirst ? color.StartColor : color.EndColor;
                    color2.EndColor = drawFirst ? color.StartColor : color.EndColor;

                    this.DrawPathA(id2, pen, color2, positionX, positionY, startPath, endPath);

                    this.removeAnimatedCharacter = -1;

                    return;
                }
            }

            // GraphicsPath.GetBounds can give NaN for degenerate input; such shapes are dropped
            // because NaN cannot be written as coordinates.
            RectangleF startRect = startPath.GetBounds();
            RectangleF endRect = endPath.GetBounds();

            // check for not valid numbers
            if (Double.IsNaN(startRect.X) ||
                Double.IsNaN(startRect.Y) ||
                Double.IsNaN(startRect.Width) ||
                Double.IsNaN(startRect.Height) ||
                Double.IsNaN(endRect.X) ||
                Double.IsNaN(endRect.Y) ||
                Double.IsNaN(endRect.Width) ||
                Double.IsNaN(endRect.Height))
            {
                return;
            }

            if (pen.DashStyle == DashStyle.Solid)
            {
                // When the color has no time span, the end color is used at both ends, so the
                // shape never shows the start color.
                flash.WriteMorphShape(startPath, endPath, (color.StartTime == color.EndTime) ? color.EndColor : color.StartColor, color.EndColor, (int)pen.Width, (int)pen.Width, graphics.Transform);
                this.AddAnimatedMorphingCharacter(id, color, positionX, positionY);
            }
            else
            {
                // Dashed strokes are morphed as filled widened contours, because the writer
                // strokes only with solid pens.
                GraphicsPath startDashWContour = new GraphicsPath();
                GraphicsPath endDashWContour = new GraphicsPath();
                endDashWContour.AddPath(endPath, false);
                startDashWContour.AddPath(startPath, false);
                try
                {
                    // A two-point path is a single segment. GetWidenLinePath squares its ends,
                    // which plain Widen does not do.
                    if (endDashWContour.PointCount == 2)
                    {
                        PointF[] points = endDashWContour.PathPoints;
                        endDashWContour = FlashGraphics.GetWidenLinePath(pen, points[0], points[1]);
                    }
                    else
                    {
                        endDashWContour.Widen(pen);
                    }
                    // Flatten turns curves into line segments, so point counts of the two contours
                    // can be compared directly.
                    endDashWContour.Flatten();

                    if (startDashWContour.PointCount == 2)
                    {
                        PointF[] points = startDashWContour.PathPoints;
                        startDashWContour = FlashGraphics.GetWidenLinePath(pen, points[0], points[1]);
                    }
                    else
                    {
                        startDashWContour.Widen(pen);
                    }

                    startDashWContour.Flatten();
                }
                catch
                {
                }
                // A morph needs the same number of points at both ends. A differing start contour
                // is rebuilt from the end contour, shrunk toward the start bounds.
                if (endDashWContour.PointCount != startDashWContour.PointCount)
                {
                    // Start and end contours must have the same number of points,
                    // so the start contour is built by scaling the end contour
                    bool isVerticalLine = false;
                    bool isHorizontalLine = false;
                    PointF[] tmpPoints = endPath.PathPoints;
                    if (tmpPoints.Length == 2)
                    {
                        if (tmpPoints[0].X == tmpPoints[1].X)
                        {
                            isVerticalLine = true;
                        }

                        if (tmpPoints[0].Y == tmpPoints[1].Y)
                        {
                            isHorizontalLine = true;
                        }
                    }

                    RectangleF rStart = startPath.GetBounds();
                    RectangleF rEnd = endPath.GetBounds();

                    // A start path that collapses to a point has all-zero bounds. Its first point
                    // is used with the pen width as size, so the scale below stays finite.
                    if (startPath.PointCount > 0 &&
                        rStart.X == 0f &&
                        rStart.Y == 0f &&
                        rStart.Width == 0f &&
                        rStart.Height == 0f)
                    {
                        tmpPoints = startPath.PathPoints;
                        rStart = new RectangleF(tmpPoints[0].X, tmpPoints[0].Y, (isVerticalLine) ? pen.Width : 0f, (isHorizontalLine) ? pen.Width : 0f);
                        if (!isVerticalLine && !isHorizontalLine)
                        {
                            rStart.Width = pen.Width;
                            rStart.Height = pen.Width;
                        }
                    }

                    PointF startCenter = new PointF(rStart.X + rStart.Width / 2f, rStart.Y + rStart.Height / 2f);

                    RectangleF rContour = endDashWContour.GetBounds();

                    PointF contourCenter = new PointF(rContour.X + rContour.Width / 2f, rContour.Y + rContour.Height / 2f);

                    Matrix matrix = new Matrix();

                    // Scaling by 1/max(width, height) shrinks the end contour to about one unit.
                    // Example: a 40 x 10 contour is scaled by 0.025 to 1 x 0.25. An axis stays at
                    // 1 when the line runs along it or the start has no extent there.
                    float scaleX = (float)1f / Math.Max(rContour.Width, rContour.Height);
                    float scaleY = scaleX;
                    if (isVerticalLine || (rStart.Height == 0f && !isHorizontalLine))
                    {
                        scaleX = 1f;
                    }
                    if (isHorizontalLine || (rStart.Width == 0f && !isVerticalLine))
                    {
                        scaleY = 1f;
                    }

                    matrix.Scale(scaleX, scaleY);
                    // The translate is applied before the scale because Matrix prepends by
                    // default, so the contour is centered on the origin before it shrinks.
                    matrix.Translate(-(rContour.X + rContour.Width / 2f), -(rContour.Y + rContour.Height / 2f));

                    startDashWContour.Reset();
                    startDashWContour.AddPath(endDashWContour, false);
                    startDashWContour.Transform(matrix);

                    matrix.Reset();
                    // The shrunk contour is then moved to the center of the start bounds.
                    matrix.Translate(rStart.X + rStart.Width / 2f, rStart.Y + rStart.Height / 2f);

                    startDashWContour.Transform(matrix);

                    matrix.Dispose();
                }
                
                // The dashed stroke is filled in the pen color, with the same ColorA for both fill
                // colors.
                using (SolidBrush d2_brush = new SolidBrush(pen.Color))
                {
                    this.FillPathA(id, d2_brush, color, color, positionX, positionY, startDashWContour, endDashWContour);
                }
                startDashWContour.Dispose();
                endDashWContour.Dispose();
            }
           
        }

        private void FillPathA(int id, Brush brush, ColorA color, ColorA secondColor, ValueA positionX, ValueA positionY, GraphicsPath startPath, GraphicsPath endPath)
        {
            // Same color handling as DrawPathA; the second gradient color gets the same
            // adjustment.
            if (positionX.StartTime == positionX.EndTime)
            {
                // if drawing morphing shape no need to prevent
                // undefined viewer bug
                color = this.CheckAnimatedColor(color);
                secondColor = this.CheckAnimatedColor(secondColor);
            }

            bool drawFirst = true;
            bool crossFade = false;

            if (color.StartColor != color.EndColor &&
                color.StartTime != color.EndTime &&
                positionX.StartTime != positionX.EndTime)
            {
                if (color.StartTime >= positionX.EndTime)
                {
                    crossFade = true;
                }
                if (color.EndTime <= positionX.StartTime)
                {
                    crossFade = true;
                    drawFirst = false;
                }

                if (crossFade)
                {
                    int id1 = id;
                    int id2 = id + 1;

                    this.removeAnimatedCharacter = drawFirst ? id2 : -1;

                    ValueA positions = new ValueA();
                    positions.StartTime = 0;
                    positions.EndTime = 0;
                    positions.StartValue = positionX.StartValue;
                    positions.EndValue = positionX.EndValue;

                    this.FillPathA(id1, brush, color, secondColor, positions, positions, drawFirst ? endPath : startPath, drawFirst ? endPath : startPath);

                    // Nothing below reads this value.
                    Color secondBrushColor = color.EndColor;

                    if (brush is SolidBrush)
                    {
                        secondBrushColor = ((SolidBrush)brush).Color;
                    }

                    this.removeAnimatedCharacter = !drawFirst ? id1 : -1;

                    ColorA color2 = new ColorA();
                    color2.StartTime = 0;
                    color2.EndTime = 0;
                    color2.StartColor = drawFirst ? color.StartColor : color.EndColor;
                    color2.EndColor = drawFirst ? color.StartColor : color.EndColor;

                    
                    // The second half passes color2 as both colors, so a gradient fill moves with
                    // fixed colors.
                    this.FillPathA(id2, brush, color2, color2, positionX, positionY, startPath, endPath);

                    this.removeAnimatedCharacter = -1;

                    return;
                }
            }

            RectangleF startRect = startPath.GetBounds();
            RectangleF endRect = endPath.GetBounds();

            // check for not valid numbers
            if (Double.IsNaN(startRect.X) ||
                Double.IsNaN(startRect.Y) ||
                Double.IsNaN(startRect.Width) ||
                Double.IsNaN(startRect.Height) ||
                Double.IsNaN(endRect.X) ||
                Double.IsNaN(endRect.Y) ||
                Double.IsNaN(endRect.Width) ||
                Double.IsNaN(endRect.Height))
            {
                return;
            }
            
            if (brush is SolidBrush)
            {
                // When the color has no time span, the end color is used at both ends of the
                // morph.
                flash.WriteMorphShape(startPath, endPath, (color.StartTime == color.EndTime) ? color.EndColor : color.StartColor, color.EndColor, GradientType.None, Color.Empty, Color.Empty, null, false, graphics.Transform);
            }
            else if (brush is TextureBrush)
            {
                // ignore alpha
                
                flash.WriteMorphShape(startPath, endPath, Color.White, Color.White, GradientType.None, Color.Empty, Color.Empty, ((TextureBrush)brush).Image, this.tileTextureImage, graphics.Transform);
            }
            else if (brush is HatchBrush)
            {
                Bitmap hatch = new Bitmap(8, 8);
                Graphics newGraph = Graphics.FromImage(hatch);
                newGraph.FillRectangle(brush, 0f, 0f, hatch.Width, hatch.Height);

                // ignore alpha
                flash.WriteMorphShape(startPath, endPath, Color.White, Color.White, GradientType.None, Color.Empty, Color.Empty, hatch, true, graphics.Transform);
                
                newGraph.Dispose();
                hatch.Dispose();
            }
            else if (brush is LinearGradientBrush || brush is PathGradientBrush)
            {
                // ignore alpha
                flash.WriteMorphShape(startPath,
                    endPath,
                    color.StartColor,
                    this.grdientBrushColor,
                    gradientType,
                    secondColor.StartColor,
                    this.grdientBrushSecondColor,
                    null,
                    false,
                    graphics.Transform);
            }

            // Recorded only after the shape is written, so the id matches the writer's current
            // shape.
            this.AddAnimatedMorphingCharacter(id, color, positionX, positionY);
        }

        /// <summary>
        /// Draws a straight line.
        /// </summary>
        /// <param name="pen">Pen used to render the line.</param>
        /// <param name="color">Color info.</param>
        /// <param name="point1">Start point of the line.</param>
        /// <param name="point2">End point of the line.</param>
        public void DrawLineA(Pen pen, ColorA color, PointA point1, PointA point2)
        {
            
            GraphicsPath startPath = new GraphicsPath();
            GraphicsPath endPath = new GraphicsPath();

            startPath.AddLine(point1.X.StartValue, point1.Y.StartValue, point2.X.StartValue, point2.Y.StartValue);
            endPath.AddLine(point1.X.EndValue, point1.Y.EndValue, point2.X.EndValue, point2.Y.EndValue);

            // The id is read before drawing because the writer advances it when the shape is
            // written.
            int id = flash.currentShapeID;

            this.DrawPathA(id, pen, color, point1.X, point1.Y, startPath, endPath);
            startPath.Dispose();
            endPath.Dispose();
            
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        /// <param name="pen">Pen used to draw the rectangle.</param>
        /// <param name="color">Stroke colors.</param>
        /// <param name="rect">Rectangles position and size info.</param>
        public void DrawRectangleA(Pen pen, ColorA color, RectangleA rect)
        {
          
            RectangleF startRect = new RectangleF(rect.X.StartValue, rect.Y.StartValue, rect.Width.StartValue, rect.Height.StartValue);
            RectangleF endRect = new RectangleF(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);

            // Inset on a zero-width or zero-height start rectangle shrinks only the axes that have
            // size, so a growing bar does not start at a negative size. The end rectangle is
            // always shrunk on both axes.
            if (pen.Alignment == PenAlignment.Inset)
            {
                if (startRect.Width != 0 && startRect.Height != 0)
                {
                    startRect.Inflate(-pen.Width / 2f, -pen.Width / 2f);
                }
                else
                {
                    if (startRect.Height != 0)
                    {
                        startRect.Inflate(0, -pen.Width / 2f);
                    }
                    if (startRect.Width != 0)
                    {
                        startRect.Inflate(-pen.Width / 2f, 0);
                    }
                }
                endRect.Inflate(-pen.Width / 2f, -pen.Width / 2f);
            }
            else if (pen.Alignment == PenAlignment.Outset)
            {
                // Outset inflates the start only if it has area, so a zero-size start stays a
                // point.
                if (startRect.Width != 0 && startRect.Height != 0)
                {
                    startRect.Inflate(pen.Width / 2f, pen.Width / 2f);
                }
                endRect.Inflate(pen.Width / 2f, pen.Width / 2f);
            }

            GraphicsPath startPath = new GraphicsPath();
            GraphicsPath endPath = new GraphicsPath();

            // Built as a closed five-point polygon, not AddRectangle, so both ends have the same
            // point layout for the morph.
            startPath.AddPolygon(new PointF[] { 
                new PointF(startRect.X, startRect.Y), 
                new PointF(startRect.X + startRect.Width, startRect.Y), 
                new PointF(startRect.X + startRect.Width, startRect.Y + startRect.Height), 
                new PointF(startRect.X, startRect.Y + startRect.Height),
                new PointF(startRect.X, startRect.Y)});

            endPath.AddPolygon(new PointF[] { 
                new PointF(endRect.X, endRect.Y), 
                new PointF(endRect.X + endRect.Width, endRect.Y),
                new PointF(endRect.X + endRect.Width, endRect.Y + endRect.Height), 
                new PointF(endRect.X, endRect.Y + endRect.Height), 
                new PointF(endRect.X, endRect.Y) });

            int id = flash.currentShapeID;
            this.DrawPathA(id, pen, color, rect.X, rect.Y, startPath, endPath);
            startPath.Dispose();
            endPath.Dispose();
        }

        /// <summary>
        /// Fills the interior of the rectangle specified by a pair of coordinates, a width and a height.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="color">Color info.</param>
        /// <param name="secondColor">Color info.</param>
        /// <param name="rect">Rectangles position and size info.</param>
        public void FillRectangleA(Brush brush, ColorA color, ColorA secondColor, RectangleA rect)
        {
            GraphicsPath startPath = new GraphicsPath();
            GraphicsPath endPath = new GraphicsPath();

            RectangleF sRect = new RectangleF(rect.X.StartValue, rect.Y.StartValue, rect.Width.StartValue, rect.Height.StartValue);
            RectangleF eRect = new RectangleF(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);

            // Same five-point layout at both ends, so the morph pairs corners one to one.
            startPath.AddPolygon(new PointF[] { 
                new PointF(sRect.X, sRect.Y), 
                new PointF(sRect.X + sRect.Width, sRect.Y), 
                new PointF(sRect.X + sRect.Width, sRect.Y + sRect.Height), 
                new PointF(sRect.X, sRect.Y + sRect.Height),
                new PointF(sRect.X, sRect.Y)});

            endPath.AddPolygon(new PointF[] { 
                new PointF(eRect.X, eRect.Y), 
                new PointF(eRect.X + eRect.Width, eRect.Y),
                new PointF(eRect.X + eRect.Width, eRect.Y + eRect.Height), 
                new PointF(eRect.X, eRect.Y + eRect.Height), 
                new PointF(eRect.X, eRect.Y) });

            
            int id = flash.currentShapeID;

            // draw even if it will not be visible
            this.FillPathA(id, brush, color, secondColor, rect.X, rect.Y, startPath, endPath);

            startPath.Dispose();
            endPath.Dispose();
        }

        /// <summary>
        /// Draws the specified ellipse.
        /// </summary>
        /// <param name="pen">Pen used to render the ellipse.</param>
        /// <param name="color">Rendering colors.</param>
        /// <param name="rect">Position and size info.</param>
        public void DrawEllipseA(Pen pen, ColorA color, RectangleA rect)
        {
            GraphicsPath startPath = null;
            GraphicsPath endPath = null;

            this.CreateEllipseStartEndPath(rect, out startPath, out endPath);

            int id = flash.currentShapeID;
            this.DrawPathA(id, pen, color, rect.X, rect.Y, startPath, endPath);
            startPath.Dispose();
            endPath.Dispose();
        }

        /// <summary>
        /// Fills the interior of the ellipse.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="color">Color info.</param>
        /// <param name="secondColor">Color info.</param>
        /// <param name="rect">Position and size info.</param>
        public void FillEllipseA(Brush brush, ColorA color, ColorA secondColor, RectangleA rect)
        {
            GraphicsPath startPath = null;
            GraphicsPath endPath = null;

            this.CreateEllipseStartEndPath(rect, out startPath, out endPath);

            int id = flash.currentShapeID;

            // draw even if it will not be visible
            FillPathA(id, brush, color, secondColor, rect.X, rect.Y, startPath, endPath);

            startPath.Dispose();
            endPath.Dispose();
        }

        /// <summary>
        /// Helper method for drawing and filling ellipses.
        /// </summary>
        /// <param name="rect">Position and size info.</param>
        /// <param name="startPath">Created start path.</param>
        /// <param name="endPath">Created end path.</param>
        private void CreateEllipseStartEndPath(RectangleA rect, out GraphicsPath startPath, out GraphicsPath endPath)
        {
            startPath = new GraphicsPath();
            endPath = new GraphicsPath();
            // The end ellipse is flattened so its points can be reused for the start shape.
            endPath.AddEllipse(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);
            endPath.Flatten();

            // A start of zero width and height grows from a point. The end ellipse is shrunk by
            // 1/width about its center and moved to the start location, keeping the point count
            // equal. A zero end width gives an infinite scale.
            if (rect.Width.StartValue == 0 && rect.Height.StartValue == 0)
            {
                // Performance optimization
                // pin shape animation (no need to transform this all points through matrix)
                
                Matrix m = new Matrix();
                // The height also uses 1/Width; for a circle this is uniform.
                m.Scale(1.0f / rect.Width.EndValue, 1.0f / rect.Width.EndValue);
                m.Translate(-(rect.X.EndValue + (rect.Width.EndValue / 2f)), -(rect.Y.EndValue + (rect.Height.EndValue / 2f)));

                startPath.AddPath(endPath, false);
                startPath.Transform(m);

                m.Reset();
                m.Translate(rect.X.StartValue + rect.Width.StartValue / 2f, rect.Y.StartValue + rect.Height.StartValue / 2f);

                startPath.Transform(m);
                m.Dispose();
            }
            else
            {
                // Otherwise the start is the end ellipse shifted by the position difference; the
                // start size is ignored.
                Matrix m = new Matrix();
                m.Translate(rect.X.StartValue - rect.X.EndValue, rect.Y.StartValue - rect.Y.EndValue);
                startPath.AddPath(endPath, false);
                startPath.Transform(m);
                m.Dispose();
            }
        }

        /// <summary>
        /// Draws the polygon defined by an array of points.
        /// </summary>
        /// <param name="pen">Pen to render the polygon with.</param>
        /// <param name="points">Array of PointA structures representing the vertices of the polygon.</param>
        /// <param name="color">Color info.</param>
        public void DrawPolygonA(Pen pen, ColorA color, PointA[] points)
        {
            if (points.Length > 0)
            {
                GraphicsPath startPath = null;
                GraphicsPath endPath = null;

                this.CreatePolygonStartEndPath(points, out startPath, out endPath);

                int id = flash.currentShapeID;
                // The first vertex's animation times drive the whole polygon.
                this.DrawPathA(id, pen, color, points[0].X, points[0].Y, startPath, endPath);
                startPath.Dispose();
                endPath.Dispose();
            }
        }

        /// <summary>
        /// Fills the interior of the polygon defined by an array of points.
        /// </summary>
        /// <param name="brush">Brush object that determines the characteristics of the fill.</param>
        /// <param name="color">Color info.</param>
        /// <param name="secondColor">Color info.</param>
        /// <param name="points">Array of PointA structures that represent the vertices of the polygon to fill.</param>
        public void FillPolygonA(Brush brush, ColorA color, ColorA secondColor, PointA[] points)
        {
            if (points.Length > 0)
            {
                GraphicsPath startPath = null;
                GraphicsPath endPath = null;

                this.CreatePolygonStartEndPath(points, out startPath, out endPath);

                int id = flash.currentShapeID;

                // draw even if it will not be visible
                this.FillPathA(id, brush, color, secondColor, points[0].X, points[0].Y, startPath, endPath);

                startPath.Dispose();
                endPath.Dispose();
            }
        }

        /// <summary>
        /// Helper function for drawing and filling polygons.
        /// </summary>
        /// <param name="points">Array of PointA class objects with shape vertex position info.</param>
        /// <param name="startPath">Start path shape.</param>
        /// <param name="endPath">End path shape.</param>
        private void CreatePolygonStartEndPath(PointA[] points, out GraphicsPath startPath, out GraphicsPath endPath)
        {
            startPath = new GraphicsPath();
            endPath = new GraphicsPath();
            // Two or fewer points leave both paths empty.
            if (points.Length > 2)
            {
                PointF[] startPoints = new PointF[points.Length];
                PointF[] endPoints = new PointF[points.Length];

                for (int p = 0; p < points.Length; p++)
                {
                    startPoints[p] = new PointF(points[p].X.StartValue, points[p].Y.StartValue);
                    endPoints[p] = new PointF(points[p].X.EndValue, points[p].Y.EndValue);
                }

                startPath.AddPolygon(startPoints);
                endPath.AddPolygon(endPoints);

                // Flatten before copying, so start and end keep matching point counts.
                startPath.Flatten();
                endPath.Flatten();

                RectangleF endRect = endPath.GetBounds();
                PointF[] pf = startPath.PathPoints;

                // Performance optimization
                // pin shape animation (no need to transform this all points through matrix)

                if (startPath.GetBounds().Width == 0 || startPath.GetBounds().Height == 0)
                {
                    Matrix m = new Matrix();

                    float scaleX = 1f;
                    float scaleY = 1f;

                    float transX = 0;
                    float transY = 0;
                    float translateX = 0f;
                    float translateY = 0f;
                    
                    if (startPath.GetBounds().Width == 0)
                    {
                        scaleX = 1.0f / endRect.Width;
                        transX = -(endRect.X + (endRect.Width / 2f));
                        translateX = pf[0].X;
                    }
                    if (startPath.GetBounds().Height == 0)
                    {
                        scaleY = 1.0f / endRect.Height;
                        transY = -(endRect.Y + (endRect.Height / 2f));
                        translateY = pf[0].Y;
                    }
                   
                    m.Scale(scaleX, scaleY);
                    m.Translate(transX, transY);

                    startPath.Reset();
                    startPath.AddPath(endPath, false);
                    startPath.Transform(m);

                    m.Reset();
                    m.Translate(translateX, translateY);

                    startPath.Transform(m);
                    m.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the given string.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <param name="brush">Brush object that is used to draw a string.</param>
        /// <param name="format">StringFormat that specifies output formatting attributes.</param>
        /// <param name="colorA">Color attributes.</param>
        /// <param name="rectA">Rectangle attribute.</param>
        public void DrawStringA(string s, Font font, Brush brush, StringFormat format, ColorA colorA, RectangleA rectA)
        {
            if (s.Trim().Length > 0)
            {
                // Fully transparent until the fade begins, unless the color does not actually
                // change over time.
                Color drawColor = Color.FromArgb(0, 0, 0, 0);
                
                if(colorA.StartColor == colorA.EndColor || colorA.StartTime == colorA.EndTime)
                {
                    drawColor = colorA.EndColor;
                }

                // draw even if it will not be visible
                int id = flash.currentShapeID;

                // While text is written, the writer's automatic character placement is turned off;
                // the AnimatedCharacter added below places and animates it instead.
                flash.autoPlaceCharcters = false;

                // This SolidBrush is not disposed, unlike the one in the PointA overload.
                this.DrawString(s,
                    font,
                    new SolidBrush(drawColor),
                    new RectangleF(rectA.X.StartValue, rectA.Y.StartValue, rectA.Width.StartValue, rectA.Height.StartValue),
                    format);

                flash.autoPlaceCharcters = true;

                // The brush color is used when it is solid; otherwise the ColorA end color.
                Color elementColor = colorA.EndColor;
                if (brush is SolidBrush)
                {
                    elementColor = ((SolidBrush)brush).Color;
                }

                this.AddAnimatedCharacter(id, elementColor, colorA, rectA.X, rectA.Y);
            }
        }

        /// <summary>
        /// Draws a given string.
        /// </summary>
        /// <param name="s">String to draw.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <param name="brush">Brush object that is used to draw a string.</param>
        /// <param name="format">StringFormat that specifies output formatting attributes.</param>
        /// <param name="colorA">Color attributes.</param>
        /// <param name="pointA">Point attribute.</param>
        public void DrawStringA(string s, Font font, Brush brush, StringFormat format, ColorA colorA, PointA pointA)
        {
            if (s.Trim().Length > 0)
            {
                Color drawColor = Color.FromArgb(0, 0, 0, 0);
                
                if(colorA.StartColor == colorA.EndColor || colorA.StartTime == colorA.EndTime)
                {
                    drawColor = colorA.EndColor;
                }

                // draw even if it will not be visible
                int id = flash.currentShapeID;

                flash.autoPlaceCharcters = false;

                using (SolidBrush d5_brush = new SolidBrush(drawColor))
                {
                    this.DrawString(s, font, d5_brush, new PointF(pointA.X.StartValue, pointA.Y.StartValue), format);
                }

                flash.autoPlaceCharcters = true;

                {
                    Color elementColor = colorA.EndColor;
                    if (brush is SolidBrush)
                    {
                        elementColor = ((SolidBrush)brush).Color;
                    }

                    this.AddAnimatedCharacter(id, elementColor, colorA, pointA.X, pointA.Y);
                }
            }
        }

        private int GetFrameIndexFromTime(double time)
        {
            // Seconds to frame index, rounded. Example: 1.25 s at 12 fps gives frame 15.
            return (int)Math.Round(time * common.AnimationManager.NumberOfFamesPerSecond);
        }

        /// <summary>
        /// Helper method for preparing morphing shape for fill and draw methods.
        /// </summary>
        /// <param name="id">Shape ID</param>
        /// <param name="colorA">Color attribute.</param>
        /// <param name="locationX">Start and end value of horizontal shape location.</param>
        /// <param name="locationY">Start and end value of vertical shape location.</param>
        private void AddAnimatedMorphingCharacter(int id, ColorA colorA, ValueA locationX, ValueA locationY)
        {
            // Cross-fade here matches DrawPathA and FillPathA, which already split the shape into
            // two ids.
            bool crossFade = false;

            if (colorA.StartColor != colorA.EndColor &&
                colorA.StartTime != colorA.EndTime)
            {
                if (locationX.StartTime != locationX.EndTime || locationY.StartTime != locationY.EndTime)
                {
                    if (colorA.StartTime >= locationX.EndTime)
                    {
                        crossFade = true;
                    }
                    if (colorA.EndTime <= locationX.StartTime)
                    {
                        crossFade = true;
                    }
                }
            }

            // MaxValue and MinValue mean no time range yet; Min and Max below widen it.
            double startTime = double.MaxValue;
            double endTime = double.MinValue;

            if (colorA.StartColor != colorA.EndColor)
            {
                // A color change with zero duration counts only if it happens after time 0.
                if (colorA.StartTime != colorA.EndTime || colorA.StartTime != 0)
                {
                    startTime = colorA.StartTime;
                    endTime = colorA.EndTime;
                }
                
            }

            if (crossFade)
            {
                AnimatedCharacter colorAAnimation = new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    colorA.Repeat,
                    colorA.RepeatDelay);

                colorAAnimation.RemoveCharcterById = this.removeAnimatedCharacter;
                flash.animatedCharacters.Add(colorAAnimation);

                // After the fade entry, the move range is counted on its own.
                startTime = double.MaxValue;
                endTime = double.MinValue;
            }

            if (locationX.StartTime != locationX.EndTime)
            {
                startTime = Math.Min(startTime, locationX.StartTime);
                endTime = Math.Max(endTime, locationX.EndTime);
            }

            if (crossFade)
            {
                // This object is built but never added to animatedCharacters.
                new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    locationX.Repeat,
                    locationX.RepeatDelay);
            }

            if (!crossFade)
            {
                bool repeat = false;
                double repeatDelay = 0;

                // Repeating follows the color track, and then the X track, which wins if both
                // repeat.
                if (colorA.Repeat && colorA.StartTime != colorA.EndTime)
                {
                    repeat = true;
                    repeatDelay = colorA.RepeatDelay;
                }
                if (locationX.Repeat && locationX.StartTime != locationX.EndTime)
                {
                    repeat = true;
                    repeatDelay = locationX.RepeatDelay;
                }

                AnimatedCharacter animatedShape = new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    repeat,
                    repeatDelay);

                animatedShape.RemoveCharcterById = this.removeAnimatedCharacter;
                flash.animatedCharacters.Add(animatedShape);
            }
        }

        /// <summary>
        /// Helper method for preparing fade out/fade in shapes for animation export.
        /// </summary>
        /// <param name="id">Shape ID.</param>
        /// <param name="elementColor">Original color.</param>
        /// <param name="colorA">Color attriute.</param>
        /// <param name="locationX">Start and end value of horizontal shape location.</param>
        /// <param name="locationY">Start and end value of vertical shape location.</param>
        private void AddAnimatedCharacter(int id, Color elementColor, ColorA colorA, ValueA locationX, ValueA locationY)
        {
            bool crossFade = false;
            bool drawStart = true;

            if (colorA.StartColor != colorA.EndColor &&
                colorA.StartTime != colorA.EndTime)
            {
                // Cross-fade applies only when the text actually moves.
                if (locationX.StartValue != locationX.EndValue || locationY.StartValue != locationY.EndValue)
                {
                    if (locationX.StartTime != locationX.EndTime ||
                        locationX.StartTime != locationX.EndTime)
                    {
                        if (colorA.StartTime >= locationX.EndTime)
                        {
                            crossFade = true;
                        }
                        if (colorA.EndTime <= locationX.StartTime)
                        {
                            crossFade = true;
                            drawStart = false;
                        }
                    }
                }
            }

            double startTime = double.MaxValue;
            double endTime = double.MinValue;

            if (colorA.StartColor != colorA.EndColor && 
                colorA.StartTime != colorA.EndTime)
            {
                startTime = colorA.StartTime;
                endTime = colorA.EndTime;
            }

            if (crossFade)
            {
                // The fade entry carries the offset from end to start; the start location is used
                // only when the fade comes before the move.
                AnimatedCharacter colorAAnimation = new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    colorA.Repeat,
                    colorA.RepeatDelay,
                    colorA.StartColor,
                    colorA.EndColor,
                    (drawStart) ? new SizeF(locationX.StartValue - locationX.EndValue, locationY.StartValue - locationY.EndValue) : SizeF.Empty);

                // The fade entry is not scaled for offset, and the move entry keeps its color
                // fixed. Both name their own id, replacing the shape drawn for it.
                colorAAnimation.ScaleOffset = false;
                colorAAnimation.RemoveCharcterById = id;

                flash.animatedCharacters.Add(colorAAnimation);

                startTime = double.MaxValue;
                endTime = double.MinValue;
            }
            
            if (locationX.StartValue != locationX.EndValue || locationY.StartValue != locationY.EndValue)
            {
                if (locationX.StartTime != locationX.EndTime)
                {
                    startTime = Math.Min(startTime, locationX.StartTime);
                    endTime = Math.Max(endTime, locationX.EndTime);
                }
            }

            if (crossFade)
            {
                AnimatedCharacter colorBAnimation = new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    locationX.Repeat,
                    locationX.RepeatDelay,
                    (drawStart) ? colorA.StartColor : colorA.EndColor,
                    (drawStart) ? colorA.StartColor : colorA.EndColor,
                    new SizeF(locationX.StartValue - locationX.EndValue, locationY.StartValue - locationY.EndValue));

                colorBAnimation.ScaleColor = false;
                colorBAnimation.RemoveCharcterById = id;

                flash.animatedCharacters.Add(colorBAnimation);
            }

            if (!crossFade)
            {
                bool repeat = false;
                double repeatDelay = 0;

                if (colorA.Repeat && colorA.StartTime != colorA.EndTime)
                {
                    repeat = true;
                    repeatDelay = colorA.RepeatDelay;
                }
                if (locationX.Repeat && locationX.StartTime != locationX.EndTime)
                {
                    repeat = true;
                    repeatDelay = locationX.RepeatDelay;
                }

                // Non-cross-fade: one entry with color and offset, where a zero color duration
                // uses the end color throughout.
                AnimatedCharacter colorAAnimation = new AnimatedCharacter(id,
                    graphics.Transform,
                    this.GetFrameIndexFromTime(startTime),
                    this.GetFrameIndexFromTime(endTime),
                    repeat,
                    repeatDelay,
                    (colorA.StartTime == colorA.EndTime) ? colorA.EndColor : colorA.StartColor,
                    colorA.EndColor,
                    new SizeF(locationX.StartValue - locationX.EndValue, locationY.StartValue - locationY.EndValue));

                colorAAnimation.RemoveCharcterById = -1;

                flash.animatedCharacters.Add(colorAAnimation);
            }
        }

        /// <summary>
        /// Draws the specified portion of the specified Image at the specified location and with the specified size.
        /// </summary>
        /// <param name="image">The Image object to draw.</param>
        /// <param name="destRect">RectangleA class object with location and size info.</param>
        /// <param name="srcX">The x-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcY">The y-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcWidth">The width of the portion of the source image to draw.</param>
        /// <param name="srcHeight">The height of the portion of the source image to draw.</param>
        /// <param name="srcUnit">Member of the GraphicsUnit enumeration that specifies the units of measure used to determine the source rectangle.</param>
        /// <param name="imageAttrs">ImageAttributes that specifies recoloring and gamma information for the image object</param>
        public void DrawImageA(Image image, RectangleA destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
        {
            // Images are stretched once, not tiled, then tiling is turned back on. An exception in
            // between would leave tiling off.
            this.tileTextureImage = false;
            // Transparent colors with no time span are used because textures ignore ColorA. The
            // TextureBrush is never disposed.
            ColorA color = new ColorA();
            color.StartColor = Color.Transparent;
            color.EndColor = Color.Transparent;
            ColorA dummyC = new ColorA();
            dummyC.StartColor = Color.Transparent;
            dummyC.EndColor = Color.Transparent;
            this.FillRectangleA(new TextureBrush(image), color, dummyC, destRect);
            this.tileTextureImage = true;
        }
	
        #endregion

        /// <summary>
        /// Helper method sets new color that is different to start color in animation (but has same RGB values).
        /// </summary>
        /// <param name="color">ColorA class instance with start and end color info.</param>
        /// <returns>New ColorA class instance with different start color.</returns>
        private ColorA CheckAnimatedColor(ColorA color)
        {
            if (color.StartColor == color.EndColor)
            {
                if (color.StartColor.IsEmpty == false)
                {
                    // Only red changes, by +1, or it stays at 255 when already 255. If R is 255,
                    // start and end remain equal.
                    int oldColorValue = color.StartColor.R + 1;
                    if (oldColorValue > 255)
                    {
                        oldColorValue--;
                    }

                    color.StartColor = Color.FromArgb(color.StartColor.A, oldColorValue, color.StartColor.G, color.StartColor.B);
                }
            }
            return color;
        }

        /// <summary>
        /// Preparing to swf export.
        /// </summary>
        /// <param name="fs">File stream to store created animation</param>
        /// <param name="pictureSize">Picture size.</param>
        internal void Open(Stream fs, Size pictureSize)
        {
            this.pictureSize = pictureSize;
            // Every draw call needs flash to exist, so Open must come before any drawing.
            this.flash = new FlashUtility(fs);
            this.flash.Open(pictureSize);
        }

        /// <summary>
        /// Close file and save data to disk.
        /// </summary>
        internal void Close()
        {
            // Frame rate, counts and repeat settings are read from the animation manager when the
            // file is closed.
            flash.CloseFile(pictureSize, common.AnimationManager.NumberOfFamesPerSecond, common.AnimationManager.NumberOfFames, common.AnimationManager.NumberOfNonRepeatedFames, common.AnimationManager.repeatAnimation, common.AnimationManager.repeatDelay);
        }
	#endregion

        /// <summary>
        /// Sets gradient type and colors. Actually these colors will be used in animations because helper method uses them.
        /// </summary>
        /// <param name="firstColor">Gradient first color.</param>
        /// <param name="secondColor">Gradient second color.</param>
        /// <param name="gradientType">Gradient type.</param>
        public void SetGradient(Color firstColor, Color secondColor, GradientType gradientType)
        {
            this.gradientType = gradientType;
            this.grdientBrushColor = firstColor;
            this.grdientBrushSecondColor = secondColor;
        }

        #region Measurement Methods

        /// <summary>
        /// Measures the specified string when drawn with the specified Font.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <param name="layoutArea">Maximum width and height of drawn string.</param>
        /// <param name="stringFormat">StringFormat that represents font formatting information such as line spacing, format flags and rendering mode.</param>
        /// <returns>Size the string will occupy.</returns>
        public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
        {
            return graphics.MeasureString(text, font, layoutArea, stringFormat);
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">Font that is used to draw a string.</param>
        /// <returns>Size the string will occupy.</returns>
        public SizeF MeasureString(string text, Font font)
        {
            return graphics.MeasureString(text, font);
        }

        #endregion

        #region Clip and Transformation Methods

        /// <summary>
        /// Saves the current graphics state, position of origin, and world transformation matrix.
        /// </summary>
        /// <returns>A GraphicsState object that contains information about the graphics state of the graphics.</returns>
        public GraphicsState Save()
        {
            return graphics.Save();
        }

        /// <summary>
        /// Restores the graphics state, position of origin, and world transformation matrix to the state they were in when Save() method was last called.
        /// </summary>
        /// <param name="gstate">GraphicsState object that represents the saved state.</param>
        public void Restore(GraphicsState gstate)
        {
            graphics.Restore(gstate);
            // Sets graphics.Transform to itself after the restore.
            this.Transform = graphics.Transform;
        }

        /// <summary>
        /// Sets the clipping region of this Graphics to an infinite region.
        /// </summary>
        public void ResetClip()
        {
            graphics.ResetClip();
        }

        /// <summary>
        /// Sets the clipping region of this Graphics to the rectangular area defined by the specified rectangle.
        /// </summary>
        /// <param name="rect">RectangleF structure that represents the new clip region.</param>
        public void SetClip(RectangleF rect)
        {
            graphics.SetClip(rect);
        }

        /// <summary>
        /// Sets the clipping region of this Graphics to the result of the given combining operation of the current clipping region and the given graphics path.
        /// </summary>
        /// <param name="path">GraphicsPath that represents the new clip region.</param>
        /// <param name="combineMode">CombineMode enumeration that specifies the nature of the clip combining operations.</param>
        public void SetClip(GraphicsPath path, CombineMode combineMode)
        {
            graphics.SetClip(path, combineMode);
        }

        /// <summary>
        /// Prepends the translation matrix to the transformation matrix of this Graphics.
        /// </summary>
        /// <param name="dx">Value fo the x-coordinate of the translation.</param>
        /// <param name="dy">Value fo the y-coordinate of the translation.</param>
        public void TranslateTransform(float dx, float dy)
        {
            graphics.TranslateTransform(dx, dy);
        }
        #endregion

        /// <summary>
        /// Gets color info from specified brush.
        /// </summary>
        /// <param name="brush">Brush instance where color info is extracted.</param>
        /// <returns>Color extracted from brush.</returns>
        private Color GetColorFromBrush(Brush brush)
        {
            Color filledColor = Color.Empty;

            if (brush is SolidBrush)
            {
                filledColor = ((SolidBrush)brush).Color;
            }
            else if (brush is LinearGradientBrush)
            {
                // Only the first gradient color is used for text.
                filledColor = ((LinearGradientBrush)brush).LinearColors[0];
            }

            return filledColor;
        }

        #region SelectionMap and Animation methods

        
        /// <summary>
        /// Starts element selection button
        /// </summary>
        /// <param name="url">Url as separate swf.</param>
        /// <param name="tooltip">Tool tip for swf button.</param>
        public void BeginSelection(string url, string tooltip)
        {
            if (url.Length > 0 &&
                !url.ToLower().StartsWith("http") && 
                !url.ToLower().StartsWith("mailto") &&
                !url.ToLower().StartsWith("javascript"))
            {
                url = "http://" + url;
            }

            // Everything drawn until EndSelection gets this link and tooltip.
            flash.selectionUrl = url;
            flash.selectionTooltip = tooltip;
        }

        /// <summary>
        /// Ends element selection button.
        /// </summary>
        public void EndSelection()
        {
            flash.selectionUrl = String.Empty;
            flash.selectionTooltip = String.Empty;
        }

        #endregion

        /// <summary>
        /// Gets widen line path. This angular line has no breaks between line segments.
        /// </summary>
        /// <param name="pen">Pen that defines line style.</param>
        /// <param name="pt1">Start point of the line.</param>
        /// <param name="pt2">End point of the line.</param>
        /// <returns>Path with line.</returns>
        static internal GraphicsPath GetWidenLinePath(Pen pen, PointF pt1, PointF pt2)
        {
            GraphicsPath path = new GraphicsPath();
            
            try
            {
                path.AddLine(pt1, pt2);
                if (ChartGraphics.CanUseWiden(path))
                {
                    path.Widen(pen);
                }
                // Axis-aligned lines have their widened outline snapped to whole-pixel offsets
                // around the line so the edges are sharp.
                bool horizontalLine = (pt1.Y == pt2.Y);
                bool verticalLine = (pt1.X == pt2.X);


                RectangleF pathBounds = RectangleF.Empty;

                if (horizontalLine || verticalLine)
                {
                    PointF[] points = path.PathPoints;
                    byte[] types = path.PathTypes;

                    // Example: a 3 px pen gives offset 2 and offsetNeg 1, so the band covers y - 1
                    // to y + 2.
                    int offset = (int)(pen.Width / 2.0f + 1);
                    int offsetNeg = (int)(pen.Width / 2.0f);
                    pathBounds = path.GetBounds();

                    bool updated = false;
                    // Only snapped when Widen made the band taller than the pen, as square caps
                    // do.
                    if (horizontalLine && pathBounds.Height > pen.Width)
                    {
                        updated = true;
                        for (int i = 0; i < points.Length; i++)
                        {
                            // Points on the top edge go above the line, all others below.
                            if (points[i].Y == pathBounds.Y)
                            {
                                points[i].Y = pt1.Y - offsetNeg;
                            }
                            else
                            {
                                points[i].Y = pt1.Y + offset;
                            }
                        }
                    }
                    if (verticalLine && pathBounds.Width > pen.Width)
                    {
                        updated = true;
                        for (int i = 0; i < points.Length; i++)
                        {
                            if (points[i].X == pathBounds.X)
                            {
                                points[i].X = pt1.X - offsetNeg;
                            }
                            else
                            {
                                points[i].X = pt1.X + offset;
                            }
                        }
                    }

                    if (updated)
                    {
                        path.Dispose();
                        // A new path is built from the edited points with the original point
                        // types.
                        path = new GraphicsPath(points, types);
                    }
                }

            }
            catch
            {
            }

            return path;
        }    
    }
}
