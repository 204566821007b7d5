using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
    /// <summary>
    /// Graphics surface that converts drawing calls into animated Flash shapes.
    ///</summary>
    internal class PathGeometry : GraphicsSurfaceBase, IGraphicsSurface
    {
        
        #region Private Members

        /// <summary>
        /// Must be set through Graphics before drawing, measuring or clipping; the constructor
        /// leaves it null.
        /// </summary>
        private Graphics graph = null;
        private CommonElements common = null;

        /// <summary>
        /// Created by Initialize; every draw method writes through it.
        /// </summary>
        private SwfWriter svg;

        /// <summary>
        /// Gradient fill type
        /// </summary>
        private GradientType gradType = GradientType.None;

        /// <summary>
        /// First gradient color
        /// </summary>
        private Color gradBeginColor = Color.Empty;

        /// <summary>
        /// Second gradient color
        /// </summary>
        private Color gradEndColor = Color.Empty;
        private Size size = Size.Empty;
        private bool tiling = true;
        /// <summary>
        /// -1 means no link. It is set only around the recursive draws of a split animation.
        /// </summary>
        private int groupID = -1;

        #endregion

        #region --- methods ---

        /// <summary>
        /// Default constructor
        /// </summary>
        private PathGeometry()
        {
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="common">Common elements</param>
        public PathGeometry(CommonElements common)
        {
            this.common = common;
        }

        #endregion // Methods

        #region --- properties ---
       
        /// <summary>
        /// Graphics object Transform property
        /// </summary>
        public Matrix Transform
        {
            get
            {
                return this.graph.Transform;
            }
            set
            {
                this.graph.Transform = value;
            }
        }

        /// <summary>
        /// Graphics object SmoothingMode property
        /// </summary>
        public SmoothingMode SmoothingMode
        {
            get
            {
                return this.graph.SmoothingMode;
            }
            set
            {
                this.graph.SmoothingMode = value;
            }
        }

        /// <summary>
        /// Graphics object TextRenderingHint property
        /// </summary>
        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get
            {
                return this.graph.TextRenderingHint;
            }
            set
            {
                this.graph.TextRenderingHint = value;
            }
        }

        /// <summary>
        /// Graphics object Clip property
        /// </summary>
        public Region Clip
        {
            get
            {
                return this.graph.Clip;
            }
            set
            {
                this.graph.Clip = value;
            }
        }


        /// <summary>
        /// Graphics object
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return this.graph;
            }
            set
            {
                this.graph = value;
            }
        }

        /// <summary>
        /// Graphics object IsClipEmpty property
        /// </summary>
        public bool IsClipEmpty
        {
            get
            {
                return this.graph.IsClipEmpty;
            }
        }

        #endregion

        #region Draw methods

        /// <summary>
        /// Standard Graphics DrawPath method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="path">Graphics path</param>
        public void DrawPath(Pen pen,GraphicsPath path)
        {
            // if draw solid line
            if (pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
            {
                // Solid pens become an outline, with width truncated to whole units.
                this.svg.DrawPathOutline(
                    pen.Color,
                    (int)pen.Width,
                    path,
                    graph.Transform);
                return;
            }
            try
            {
                // "Clone" GraphicsPath
                using( GraphicsPath tempPath = new GraphicsPath())
                {
                    // The path is copied so widening does not change the caller's path.
                    tempPath.AddPath( path, false);

                    // Widen path
                    if (ChartGraphics.a( tempPath))
                    {
                        // Widening with a dashed pen gives each dash its own outline, which is
                        // then filled in the pen colour. If anything throws, nothing is drawn.
                        tempPath.Widen(pen);
                    }

                    // Simulate polygon
                    using(Brush tempBrush = new System.Drawing.SolidBrush( pen.Color ))
                    {
                        FillPath( tempBrush, tempPath);
                    }
                }
            }
            catch{}
        }

        /// <summary>
        /// Standard Graphics DrawLine method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="pt1">Line coordinate</param>
        /// <param name="pt2">Line coordinate</param>
        public void DrawLine(Pen pen, PointF pt1,PointF pt2)
        {
            // Lines are always filled widened polygons, even with solid pens. The path from
            // CreateLinePath is disposed here.
            using( GraphicsPath gPath = CreateLinePath( pen, pt1, pt2))
            {
                using(SolidBrush brush = new SolidBrush( pen.Color ))
                {
                    this.FillPath( brush, gPath );
                }
            }
        }


        /// <summary>
        /// Standard Graphics DrawLine method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x1">First point X</param>
        /// <param name="y1">First point Y</param>
        /// <param name="x2">Second point X</param>
        /// <param name="y2">Second point Y</param>
        public void DrawLine(Pen pen, float x1,float y1,float x2,float y2)
        {
            this.DrawLine( pen, new PointF(x1,y1), new PointF(x2,y2));
        }

        /// <summary>
        /// Standard Graphics DrawImage method
        /// </summary>
        /// <param name="image">Image to draw</param>
        /// <param name="rect">Image bounds</param>
        public void DrawImage( Image image, RectangleF rect )
        {
            // The image is written as a rectangle fill with no colour.
            this.svg.FillRectangleWithStyle( Color.Empty, rect, GradientType.None, Color.Empty, image, false, graph.Transform );
        }

        /// <summary>
        /// Standard Graphics DrawImage method
        /// </summary>
        /// <param name="image">Image to draw</param>
        /// <param name="destRect">Image bounds</param>
        /// <param name="srcX">Part to draw (x)</param>
        /// <param name="srcY">Part to draw (y)</param>
        /// <param name="srcWidth">Part to draw (width)</param>
        /// <param name="srcHeight">Part to draw (height)</param>
        /// <param name="srcUnit">Units of the specified part</param>
        /// <param name="imageAttrs">Image attribute</param>
        public void DrawImage( Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs )
        {
            // Only destRect is used; the whole image goes into it.
            this.svg.FillRectangleWithStyle( Color.Empty, destRect, GradientType.None, Color.Empty, image, false, graph.Transform );
        }

        /// <summary>
        /// Standard Graphics DrawImage method
        /// </summary>
        /// <param name="image">Image to draw</param>
        /// <param name="destRect">Image bounds</param>
        /// <param name="srcX">Part to draw (x)</param>
        /// <param name="srcY">Part to draw (y)</param>
        /// <param name="srcWidth">Part to draw (width)</param>
        /// <param name="srcHeight">Part to draw (height)</param>
        /// <param name="srcUnit">Units of the specified part</param>
        /// <param name="imageAttr">Image attribute</param>
        public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttr)
        {
            this.DrawImage( image, destRect, (float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight, srcUnit, imageAttr );
        }

        /// <summary>
        /// Standard Graphics DrawEllipse method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="rect">Ellipse bounds</param>
        public void DrawEllipse(Pen pen, RectangleF rect)
        {
            this.DrawEllipse( pen, rect.X, rect.Y, rect.Width, rect.Height );
        }

        /// <summary>
        /// Standard Graphics DrawEllipse method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x">Bounding rectangle x</param>
        /// <param name="y">Bounding rectangle y</param>
        /// <param name="width">Bounding rectangle width</param>
        /// <param name="height">Bounding rectangle height</param>
        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddEllipse( x, y, width, height );
                this.DrawPath( pen, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics DrawCurve method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="points">Curve points</param>
        /// <param name="offset">Curve points offset</param>
        /// <param name="numberOfSegments">Number of segments</param>
        /// <param name="tension">Curvature amount</param>
        public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddCurve( points, offset, numberOfSegments, tension );
                this.DrawPath( pen, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics DrawPolygon method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="points">Polygon points</param>
        public void DrawPolygon(Pen pen, PointF[] points)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddPolygon( points );
                this.DrawPath( pen, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics DrawString method
        /// </summary>
        /// <param name="s">Text to draw</param>
        /// <param name="font">Text font</param>
        /// <param name="brush">Text brush</param>
        /// <param name="layoutRectangle">Text bounds</param>
        /// <param name="format">Text format</param>
        public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            // Empty or whitespace-only text draws nothing; a null string throws.
            if(s.Trim().Length > 0)
            {
                using( GraphicsPath gPath = new GraphicsPath())
                {
                    // Point size is converted to pixels at the vertical resolution and rounded to
                    // a whole size. For example, 10 pt at 96 dpi is 13.33, which becomes 13.
                    int size = (int)( Math.Round( font.SizeInPoints * (graph.DpiY / 72d)));
                    gPath.AddString( s, font.FontFamily, (int)font.Style, (float)size, layoutRectangle, format );
                    // With LineLimit set, lines that do not fit entirely in the layout rectangle
                    // are dropped. A rectangle shorter than one line therefore yields no points,
                    // and the text is added again without the flag. The flag is cleared in the
                    // caller's StringFormat and stays cleared.
                    if( gPath.PointCount == 0 && (format.FormatFlags & StringFormatFlags.LineLimit) == StringFormatFlags.LineLimit )
                    {
                        format.FormatFlags ^= StringFormatFlags.LineLimit;
                        gPath.AddString(s, font.FontFamily, (int)font.Style, (float)size, layoutRectangle, format);
                    } 
                    svg.FillPath( 
                        GetBrushColor(brush),
                        gPath,
                        graph.Transform);
                }
            }    
        }

        /// <summary>
        /// Standard Graphics DrawString method
        /// </summary>
        /// <param name="s">Text to draw</param>
        /// <param name="font">Text font</param>
        /// <param name="brush">Text brush</param>
        /// <param name="point">Text position</param>
        /// <param name="format">Text format</param>
        public void DrawString( string s, Font font, Brush brush, PointF point, StringFormat format )
        {
            if(s.Trim().Length > 0)
            {
                using( GraphicsPath gPath = new GraphicsPath())
                {
                    int size = (int)( Math.Round( font.SizeInPoints * (graph.DpiY / 72d)));
                    gPath.AddString( s, font.FontFamily, (int)font.Style, (float)size, point, format );
                    svg.FillPath( 
                        GetBrushColor(brush),
                        gPath,
                        graph.Transform);
                }
            }  
        }

        /// <summary>
        /// Standard Graphics DrawRectangle method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x">Rectangle x</param>
        /// <param name="y">Rectangle y</param>
        /// <param name="width">Rectangle width</param>
        /// <param name="height">Rectangle height</param>
        public void DrawRectangle(Pen pen, int x,int y,int width,int height)
        {
            this.DrawRectangle( pen, (float)x, (float)y, (float)width, (float)height );
        }

        /// <summary>
        /// Standard Graphics DrawRectangle method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x">Rectangle x</param>
        /// <param name="y">Rectangle y</param>
        /// <param name="width">Rectangle width</param>
        /// <param name="height">Rectangle height</param>
        public void DrawRectangle(Pen pen, float x,float y,float width,float height)
        {
            // Get inner and outer bounding Rectangle
            RectangleF rectOut = new RectangleF( x, y, width, height );

            // Inner pen alignment
            if(pen.Alignment == PenAlignment.Inset)
            {
                // Inset keeps the stroke inside the rectangle. Pen 4 turns (0, 0, 100, 50) into
                // (2, 2, 96, 46).
                rectOut.Inflate( (-pen.Width) / 2f, (-pen.Width) / 2f );
            }

            else if(pen.Alignment == PenAlignment.Outset)
            {
                rectOut.Inflate( pen.Width / 2f, pen.Width / 2f);
            }

            // do not draw dash rectangle
            if( pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid )
            {
                svg.DrawRectangle( 
                    pen.Color, 
                    (int)pen.Width, 
                    rectOut,
                    graph.Transform );
                // Dashed pens fall through and draw each side as its own widened line, so the dash
                // pattern restarts at every corner.
                return;
            }

            // Draw Lines
            this.DrawLine( pen, rectOut.X, rectOut.Y, rectOut.Right, rectOut.Y );
            this.DrawLine( pen, rectOut.Right, rectOut.Y, rectOut.Right, rectOut.Bottom );
            this.DrawLine( pen, rectOut.Right, rectOut.Bottom, rectOut.Left, rectOut.Bottom );
            this.DrawLine( pen, rectOut.Left, rectOut.Bottom, rectOut.X, rectOut.Y );
        }

        /// <summary>
        /// Standard Graphics DrawPie method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">Sweep angle</param>
        public void DrawPie(Pen pen, float x,float y,float width,float height,float startAngle,float sweepAngle)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddPie(x,y,width,height,startAngle,sweepAngle);
                this.DrawPath( pen, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics DrawArc method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">Sweep angle</param>
        public void DrawArc(Pen pen, float x,float y,float width,float height,float startAngle,float sweepAngle)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddArc(x, y, width, height, startAngle, sweepAngle);
                this.DrawPath( pen, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics DrawLines method
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="points">Line points</param>
        public void DrawLines(Pen pen, PointF[] points)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddLines( points );
                this.DrawPath( pen, gPath );
            }
        }

        #endregion // Draw methods

        #region Fill methods

        /// <summary>
        /// Standard Graphics FillPath method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="path">Graphics path</param>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            // solid fill
            if( brush is SolidBrush )
            {
                // Brush types other than solid, texture, hatch and the two gradient types draw
                // nothing.
                svg.FillPathWithStyle( 
                    ((SolidBrush)brush).Color, 
                    path, 
                    GradientType.None,
                    Color.Empty,
                    null,
                    false,
                    graph.Transform );
            }
            // texture brush
            else if( brush is TextureBrush )
            {
                // Texture fills use a white base with the image tiled.
                svg.FillPathWithStyle( 
                    Color.White, 
                    path, 
                    GradientType.None,
                    Color.Empty, 
                    ((TextureBrush)brush).Image,
                    true,
                    graph.Transform );
            }

            // hatch brush
            else if( brush is HatchBrush )
            {
                // A hatch brush is painted into an 8 by 8 bitmap and used as a tiled image. The
                // bitmap is disposed right after the call.
                Bitmap bitmap = new Bitmap( 8, 8 );
                Graphics g = Graphics.FromImage( bitmap );
                g.FillRectangle( brush, 0, 0, bitmap.Width, bitmap.Height);                
                svg.FillPathWithStyle( 
                    Color.White, 
                    path, 
                    GradientType.None,
                    Color.Empty, 
                    bitmap,
                    true,
                    graph.Transform );
                g.Dispose();
                bitmap.Dispose();
            }

            // gradient fill
            else if(brush is LinearGradientBrush || brush is PathGradientBrush)
            {
                // The brush's own colours are not read; the values from the last SetGradient call
                // are used, so set them before filling.
                svg.FillPathWithStyle(
                    this.gradBeginColor,
                    path,
                    this.gradType,
                    this.gradEndColor,
                    null,
                    false,
                    graph.Transform);
            }
        }

        /// <summary>
        /// Standard Graphics FillEllipse method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="rect">Ellipse bounds</param>
        public void FillEllipse(Brush brush, RectangleF rect)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddEllipse(rect);
                this.FillPath( brush, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics FillRegion method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="region">Region to fill</param>
        public void FillRegion(Brush brush, Region region)
        {
        }

        /// <summary>
        /// Standard Graphics FillRectangle method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="rect">Rectangle bounds</param>
        public void FillRectangle(Brush brush, RectangleF rect)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddRectangle(rect);
                this.FillPath( brush, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics FillRectangle method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="x">Rectangle x</param>
        /// <param name="y">Rectangle y</param>
        /// <param name="width">Rectangle width</param>
        /// <param name="height">Rectangle height</param>
        public void FillRectangle(Brush brush, float x,float y,float width,float height )
        {
            this.FillRectangle( brush, new RectangleF( x, y, width, height ));
        }


        /// <summary>
        /// Standard Graphics FillPolygon method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="points">Polygon points</param>
        public void FillPolygon(Brush brush, PointF[] points)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddPolygon( points );
                this.FillPath( brush, gPath );
            }
        }

        /// <summary>
        /// Standard Graphics FillPie method
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">Sweep angle</param>
        public void FillPie(Brush brush, float x,float y,float width,float height,float startAngle,float sweepAngle)
        {
            using( GraphicsPath gPath = new GraphicsPath())
            {
                gPath.AddPie(x,y,width,height,startAngle,sweepAngle);
                this.FillPath( brush, gPath );
            }
        }

        #endregion // Fill methods

        #region Animation drawing methods

        /// <summary>
        /// Standard Graphics DrawLine method with animation capabilites.
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="graphCol">Colors</param>
        /// <param name="graphTime">Times</param>
        /// <param name="graphValue">Values</param>
        /// <param name="startPath">Animation start path</param>
        /// <param name="endPath">Animation ending path</param>
        private void DrawLine(int low, Pen pen, ColorA graphCol, ValueA graphTime, ValueA graphValue, GraphicsPath startPath, GraphicsPath endPath)
        {
            // With no value duration, a constant colour has its start moved one red step away from
            // its end.
            if (graphTime.StartTime == graphTime.EndTime)
            {
                graphCol = GetNonZeroColor(graphCol);
            }
            // Multiple animation (fisrt colors then paths) required
            bool timeValSplited = true;
            bool needSpliting = false;
            // This runs only when colour and value both animate over time and their windows do not
            // overlap. The element is then drawn twice, one phase per id. If the colour starts at
            // or after the value's end, the value animates first and the colour after it.
            if (graphCol.StartColor != graphCol.EndColor && graphCol.StartTime != graphCol.EndTime &&
                graphTime.StartTime != graphTime.EndTime)
            {
                if (graphCol.StartTime >= graphTime.EndTime)
                {
                    needSpliting = true;
                }
                // If the colour ends at or before the value's start, the colour changes first.
                // This test runs second, so it wins if both tests hold.
                if (graphCol.EndTime <= graphTime.StartTime)
                {
                    needSpliting = true;
                    timeValSplited = false;
                }

                if (needSpliting)
                {
                    // The first recursive draw uses id low and the second uses low + 1. These ids
                    // are worked out here and not read back from the writer, so each recursive
                    // draw must take exactly one character id, in this order.
                    int tempLow = low;
                    int newLow = low + 1;
                    // groupID is instance state that the placement code reads. The phase that
                    // plays later carries the id of the earlier phase. Here the colour phase,
                    // drawn as low, points to the value phase, low + 1.
                    groupID = timeValSplited ? newLow : -1;

                    //Draw time to value splitted path
                    ValueA tempGraphTime = new ValueA();
                    tempGraphTime.StartTime = 0;
                    tempGraphTime.EndTime = 0;
                    tempGraphTime.StartValue = graphTime.StartValue;
                    tempGraphTime.EndValue = graphTime.EndValue;
                    // Colour-only phase. Its zero-length times stop the recursion from splitting
                    // again. The shape stays still: at endPath when the value moves first, at
                    // startPath when the colour changes first.
                    this.DrawLine(tempLow, pen, graphCol, tempGraphTime, tempGraphTime, timeValSplited ? endPath : startPath, timeValSplited ? endPath : startPath);

                    // When the colour comes first, the value phase (low + 1) links back to the
                    // colour phase (low).
                    groupID = !timeValSplited ? tempLow : -1;

                    ColorA tempGraphCol = new ColorA();
                    tempGraphCol.StartTime = 0;
                    tempGraphCol.EndTime = 0;
                    tempGraphCol.StartColor = timeValSplited ? graphCol.StartColor : graphCol.EndColor;
                    tempGraphCol.EndColor = timeValSplited ? graphCol.StartColor : graphCol.EndColor;
                    // Value-only phase. The colour is held at the start colour if it changes
                    // later, or at the end colour if it has already changed. Its colour times are
                    // zero, so this call does not split again.
                    this.DrawLine(newLow, pen, tempGraphCol, graphTime, graphValue, startPath, endPath);

                    // Reset group id
                    groupID = -1;

                    return;
                }
            }

            // Check for NaN
            RectangleF sourceBounds = startPath.GetBounds();
            RectangleF destBounds = endPath.GetBounds();
            // A path built from NaN coordinates has NaN bounds. Such an element is skipped, and
            // neither a shape nor a placement is written.
            if (double.IsNaN(sourceBounds.X) || double.IsNaN(sourceBounds.Y) || double.IsNaN(sourceBounds.Width) || double.IsNaN(sourceBounds.Height) ||
                double.IsNaN(destBounds.X) || double.IsNaN(destBounds.Y) || double.IsNaN(destBounds.Width) || double.IsNaN(destBounds.Height))
            {
                return;
            }

            // If don't draw dash line.
            if (pen.DashStyle == System.Drawing.Drawing2D.DashStyle.Solid)
            {
                // When the colour has no duration, the end colour is used from the first frame.
                // Pen width is truncated to whole units: 1.5 becomes 1 and 0.5 becomes 0.
                svg.MorphPath(startPath, endPath,
                    graphCol.StartTime == graphCol.EndTime ? graphCol.EndColor : graphCol.StartColor, graphCol.EndColor,
                    (int)pen.Width,
                    (int)pen.Width,
                    graph.Transform);
                this.DrawAnimationElement(low, graphCol, graphTime, graphValue);
                return;
            }

            // Clone path data
            GraphicsPath sourceWidenPath = new GraphicsPath();
            GraphicsPath destWidenPath = new GraphicsPath();
            destWidenPath.AddPath(endPath, false);
            sourceWidenPath.AddPath(startPath, false);


            // Widen the line path with specifid pen
            try
            {
                // A two-point path is a single line, which CreateLinePath widens with edge
                // snapping; longer paths are widened directly. If widening throws, the unwidened
                // copies are used as they are.
                if (destWidenPath.PointCount == 2)
                {
                    PointF[] points = destWidenPath.PathPoints;
                    destWidenPath = CreateLinePath(pen, points[0], points[1]);
                }
                else
                {
                    destWidenPath.Widen(pen);
                }
                // Flattening leaves only straight segments, so the two point counts can be
                // compared and paired.
                destWidenPath.Flatten();
                if (sourceWidenPath.PointCount == 2)
                {
                    PointF[] points = sourceWidenPath.PathPoints;
                    sourceWidenPath = CreateLinePath(pen, points[0], points[1]);
                }
                else
                {
                    sourceWidenPath.Widen(pen);
                }
                sourceWidenPath.Flatten();
            }
            catch
            {
            }

            // If source path and destination paths were made with different pen or path 
            // they will have different size - with different position, and will not 
            // animate well. Here we rebuild the source path from the destination path,
            // shrunk and moved to the source position.
            if (destWidenPath.PointCount != sourceWidenPath.PointCount)
            {
                // xLine marks a vertical end line and yLine a horizontal one. Only a two-point end
                // path can set either flag.
                bool xLine = false;
                bool yLine = false;
                PointF[] points = endPath.PathPoints;
                if (points.Length == 2)
                {
                    if (points[0].X == points[1].X)
                    {
                        xLine = true;
                    }
                    if (points[0].Y == points[1].Y)
                    {
                        yLine = true;
                    }
                }
                RectangleF sourceRect = startPath.GetBounds();
                RectangleF destRect = endPath.GetBounds();

                // A start path whose points all sit at the origin has all-zero bounds. It is
                // replaced by a pen-width box at its first point. The box is square unless the end
                // line is vertical (width only) or horizontal (height only).
                if (startPath.PointCount > 0 && sourceRect.X == 0 && sourceRect.Y == 0 && sourceRect.Width == 0 && sourceRect.Height == 0)
                {
                    PointF[] tempPoints = startPath.PathPoints;
                    sourceRect = new RectangleF(tempPoints[0].X, tempPoints[0].Y, xLine ? pen.Width : 0, yLine ? pen.Width : 0);
                    if (!xLine && !yLine)
                    {
                        sourceRect.Width = pen.Width;
                        sourceRect.Height = pen.Width;
                    }
                }
                PointF sourceCenter = new PointF(sourceRect.X + sourceRect.Width / 2f, sourceRect.Y + sourceRect.Height / 2f);
                RectangleF destPathBounds = destWidenPath.GetBounds();
                PointF destCenter = new PointF(destPathBounds.X + destPathBounds.Width / 2f, destPathBounds.Y + destPathBounds.Height / 2f);

                Matrix matrix = new Matrix();

                // Example: widened end bounds (10, 48, 200, 4) give xScale = yScale = 1/200. For a
                // horizontal end line yScale is set back to 1, so the copy becomes 1 by 4 and
                // keeps the pen thickness.
                float xScale = (1 / Math.Max(destPathBounds.Width, destPathBounds.Height));
                float yScale = xScale;
                if (xLine || sourceRect.Height == 0 && !yLine)
                {
                    xScale = 1;
                }
                if (yLine || sourceRect.Width == 0 && !xLine)
                {
                    yScale = 1;
                }
                // Matrix calls prepend, so points are first moved by the Translate below, which
                // centres the end path on the origin, and then scaled.
                matrix.Scale(xScale, yScale);

                matrix.Translate(-(destPathBounds.X + destPathBounds.Width / 2f), -(destPathBounds.Y + destPathBounds.Height / 2f));
                // The new start path is a shrunk copy of the end path. Both paths therefore have
                // the same point count and order for the morph.
                sourceWidenPath.Reset();
                sourceWidenPath.AddPath(destWidenPath, false);
                sourceWidenPath.Transform(matrix);
                matrix.Reset();
                // The copy is then moved onto the centre of the start bounds.
                matrix.Translate(sourceRect.X + sourceRect.Width / 2f, sourceRect.Y + sourceRect.Height / 2f);
                sourceWidenPath.Transform(matrix);
                matrix.Dispose();

            }

            //fill
            using (SolidBrush brush = new SolidBrush(pen.Color))
            {
                // graphCol is passed as both colours, so a dashed line becomes a solid fill in the
                // pen colour.
                this.DrawAnimationElement(low, brush, graphCol, graphCol, graphTime, graphValue, sourceWidenPath, destWidenPath);
            }

            destWidenPath.Dispose();
            sourceWidenPath.Dispose();
        }

        /// <summary>
        /// Draws animated fill.
        /// </summary>
        /// <param name="low">Draw time.</param>
        /// <param name="brush">Solid brush.</param>
        /// <param name="startCol">Starting colors.</param>
        /// <param name="endCol">Ending colors.</param>
        /// <param name="graphTime">Animation times.</param>
        /// <param name="graphValue">Values.</param>
        /// <param name="startPath">Starting path.</param>
        /// <param name="endPath">Ending path.</param>
        private void DrawAnimationElement(int low, Brush brush, ColorA startCol, ColorA endCol, ValueA graphTime, ValueA graphValue, GraphicsPath startPath, GraphicsPath endPath)
        {
            if (graphTime.StartTime == graphTime.EndTime)
            {
                startCol = GetNonZeroColor(startCol);
                endCol = GetNonZeroColor(endCol);
            }
            // Multiple animation (fisrt colors then paths) required
            bool timeValSplited = true;
            bool needSpliting = false;
            // Same split rule as in the animated DrawLine: the colour phase and the value phase
            // get ids low and low + 1, linked through groupID.
            if (startCol.StartColor != startCol.EndColor && startCol.StartTime != startCol.EndTime &&
                graphTime.StartTime != graphTime.EndTime)
            {
                if (startCol.StartTime >= graphTime.EndTime)
                {
                    needSpliting = true;
                }
                if (startCol.EndTime <= graphTime.StartTime)
                {
                    needSpliting = true;
                    timeValSplited = false;
                }

                if (needSpliting)
                {
                    int tempLow = low;
                    int newLow = low + 1;
                    groupID = timeValSplited ? newLow : -1;

                    //Draw time to value splitted path
                    ValueA tempGraphTime = new ValueA();
                    tempGraphTime.StartTime = 0;
                    tempGraphTime.EndTime = 0;
                    tempGraphTime.StartValue = graphTime.StartValue;
                    tempGraphTime.EndValue = graphTime.EndValue;
                    this.DrawAnimationElement(tempLow, brush, startCol, endCol, tempGraphTime, tempGraphTime, timeValSplited ? endPath : startPath, timeValSplited ? endPath : startPath);

                    groupID = !timeValSplited ? tempLow : -1;

                    ColorA tempGraphCol = new ColorA();
                    tempGraphCol.StartTime = 0;
                    tempGraphCol.EndTime = 0;
                    tempGraphCol.StartColor = timeValSplited ? startCol.StartColor : startCol.EndColor;
                    tempGraphCol.EndColor = timeValSplited ? startCol.StartColor : startCol.EndColor;
                    this.DrawAnimationElement(newLow, brush, tempGraphCol, tempGraphCol, graphTime, graphValue, startPath, endPath);

                    // Reset group id
                    groupID = -1;

                    return;
                }
            }

            // Check for NaN
            RectangleF sourceBounds = startPath.GetBounds();
            RectangleF destBounds = endPath.GetBounds();
            if (double.IsNaN(sourceBounds.X) || double.IsNaN(sourceBounds.Y) || double.IsNaN(sourceBounds.Width) || double.IsNaN(sourceBounds.Height) ||
                double.IsNaN(destBounds.X) || double.IsNaN(destBounds.Y) || double.IsNaN(destBounds.Width) || double.IsNaN(destBounds.Height))
            {
                return;
            }


            if (brush is SolidBrush)
            {
                // When the colour has no duration, the end colour is used from the first frame.
                svg.MorphPathWithFill(startPath,
                    endPath,
                    startCol.StartTime == startCol.EndTime ? startCol.EndColor : startCol.StartColor,
                    startCol.EndColor,
                    GradientType.None,
                    Color.Empty,
                    Color.Empty,
                    null,
                    false,
                    graph.Transform);
            }
            else if (brush is TextureBrush)
            {
                // The texture fill follows the tiling field, which DrawImageA turns off.
                svg.MorphPathWithFill(
                    startPath,
                    endPath,
                    Color.White,
                    Color.White,
                    GradientType.None,
                    Color.Empty,
                    Color.Empty,
                    ((TextureBrush)brush).Image,
                    tiling,
                    graph.Transform);
            }
            else if (brush is HatchBrush)
            {
                // The hatch brush is painted into an 8 by 8 tile; the bitmap is disposed right
                // after the call.
                Bitmap bitmap = new Bitmap(8, 8);
                Graphics g = Graphics.FromImage(bitmap);
                g.FillRectangle(brush, 0, 0, bitmap.Width, bitmap.Height);
                svg.MorphPathWithFill(
                    startPath,
                    endPath,
                    Color.White,
                    Color.White,
                    GradientType.None,
                    Color.Empty,
                    Color.Empty,
                    bitmap,
                    true,
                    graph.Transform);
                g.Dispose();
                bitmap.Dispose();
            }
            else if (brush is LinearGradientBrush || brush is PathGradientBrush)
            {
                // Gradient morph: start colours come from startCol and endCol, end colours from
                // the last SetGradient call.
                svg.MorphPathWithFill(
                    startPath,
                    endPath,
                    startCol.StartColor,
                    this.gradBeginColor,
                    this.gradType,
                    endCol.StartColor,
                    this.gradEndColor,
                    null,
                    false,
                    graph.Transform);
            }

            this.DrawAnimationElement(low, startCol, graphTime, graphValue);
        }

        /// <summary>
        /// Standard Graphics DrawLineA method with animation capabilites.
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="color">Element color</param>
        /// <param name="point1">Points information</param>
        /// <param name="point2">Points information</param>
        public void DrawLineA(Pen pen, ColorA color, PointA point1, PointA point2)
        {
            // Get regular paths
            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();
            // path1 holds the start positions and path2 the end positions.
            path1.AddLine(point1.X.StartValue, point1.Y.StartValue, point2.X.StartValue, point2.Y.StartValue);
            path2.AddLine(point1.X.EndValue, point1.Y.EndValue, point2.X.EndValue, point2.Y.EndValue);

            // Draw element
            int low = svg.NextCharacterId;
            // Timing comes from point1.X, and point1.Y takes part only in the split test. point2's
            // times are not used.
            this.DrawLine(low, pen, color, point1.X, point1.Y, path1, path2);

            // Dispose objects
            path1.Dispose();
            path2.Dispose();
        }

        /// <summary>
        /// Standard Graphics DrawRectangleA method with animation capabilites.
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="color">Element color</param>
        /// <param name="rect">Rectangle information</param>
        public void DrawRectangleA(Pen pen, ColorA color, RectangleA rect)
        {
            // Get inner and outer bounding Rectangle
            RectangleF rectOut = new RectangleF(rect.X.StartValue, rect.Y.StartValue, rect.Width.StartValue, rect.Height.StartValue);
            // rectOut holds the start values and rectIn the end values.
            RectangleF rectIn = new RectangleF(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);

            // Inner pen alignment
            if (pen.Alignment == PenAlignment.Inset)
            {
                // A start rectangle that is flat in one direction is shrunk only along its
                // non-zero side. With pen 4, a 100 by 0 start becomes 96 by 0. Both sides at zero
                // are left alone.
                if (rectOut.Width != 0 && rectOut.Height != 0)
                {
                    rectOut.Inflate((-pen.Width) / 2f, (-pen.Width) / 2f);
                }
                else
                {
                    if (rectOut.Height != 0)
                    {
                        rectOut.Inflate(0, (-pen.Width) / 2f);
                    }
                    else if (rectOut.Width != 0)
                    {
                        rectOut.Inflate((-pen.Width) / 2f, 0);
                    }
                }
                rectIn.Inflate((-pen.Width) / 2f, (-pen.Width) / 2f);
            }

            else if (pen.Alignment == PenAlignment.Outset)
            {
                // Outset grows the start only when it has area, so a collapsed start stays
                // collapsed.
                if (rectOut.Width != 0 && rectOut.Height != 0)
                {
                    rectOut.Inflate(pen.Width / 2f, pen.Width / 2f);
                }
                rectIn.Inflate(pen.Width / 2f, pen.Width / 2f);
            }

            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();

            // Each polygon repeats its first point, so start and end both have five points.
            path1.AddPolygon(new PointF[] { new PointF(rectOut.X, rectOut.Y), 
                                                new PointF(rectOut.X + rectOut.Width, rectOut.Y), 
                                                new PointF(rectOut.X + rectOut.Width, rectOut.Y + rectOut.Height), 
                                                new PointF(rectOut.X, rectOut.Y + rectOut.Height),  
                                                new PointF(rectOut.X, rectOut.Y),});

            path2.AddPolygon(new PointF[] { new PointF(rectIn.X, rectIn.Y), 
                                                new PointF(rectIn.X + rectIn.Width, rectIn.Y), 
                                                new PointF(rectIn.X + rectIn.Width, rectIn.Y + rectIn.Height), 
                                                new PointF(rectIn.X, rectIn.Y + rectIn.Height),
                                                new PointF(rectIn.X, rectIn.Y),});


            int low = svg.NextCharacterId;
            // Timing comes from rect.X; rect.Y takes part only in the split test.
            this.DrawLine(low, pen, color, rect.X, rect.Y, path1, path2);

            path1.Dispose();
            path2.Dispose();

        }

        /// <summary>
        /// Standard Graphics FillRectangleA method with animation capabilites.
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="color">Element color</param>
        /// <param name="secondColor">Element second color, used in case of gradient fill</param>
        /// <param name="rect">Rectangle information</param>
        public void FillRectangleA(Brush brush, ColorA color, ColorA secondColor, RectangleA rect)
        {
            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();

            RectangleF rect1 = new RectangleF(rect.X.StartValue, rect.Y.StartValue, rect.Width.StartValue, rect.Height.StartValue);
            RectangleF rect2 = new RectangleF(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);

            path1.AddPolygon(new PointF[] { new PointF(rect1.X, rect1.Y), 
                                                new PointF(rect1.X + rect1.Width, rect1.Y), 
                                                new PointF(rect1.X + rect1.Width, rect1.Y + rect1.Height), 
                                                new PointF(rect1.X, rect1.Y + rect1.Height),  
                                                new PointF(rect1.X, rect1.Y),});

            path2.AddPolygon(new PointF[] { new PointF(rect2.X, rect2.Y), 
                                                new PointF(rect2.X + rect2.Width, rect2.Y), 
                                                new PointF(rect2.X + rect2.Width, rect2.Y + rect2.Height), 
                                                new PointF(rect2.X, rect2.Y + rect2.Height),
                                                new PointF(rect2.X, rect2.Y),});


            int low = svg.NextCharacterId;
            // color drives the fill colour; secondColor supplies a gradient's second start colour.
            this.DrawAnimationElement(low, brush, color, secondColor, rect.X, rect.Y, path1, path2);


            path1.Dispose();
            path2.Dispose();
        }

        /// <summary>
        /// Standard Graphics DrawEllipseA method with animation capabilites.
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="color">Element color</param>
        /// <param name="rect">Ellipse information</param>
        public void DrawEllipseA(Pen pen, ColorA color, RectangleA rect)
        {
            GraphicsPath path1 = null, path2 = null;
            this.CreateEllipseA(rect, out path1, out path2);

            int low = svg.NextCharacterId;
            this.DrawLine(low, pen, color, rect.X, rect.Y, path1, path2);

            path1.Dispose();
            path2.Dispose();
        }

        /// <summary>
        /// Standard Graphics FillEllipseA method with animation capabilites.
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="color">Element color</param>
        /// <param name="secondColor">Element second color, used in case of gradient fill</param>
        /// <param name="rect">Ellipse information</param>
        public void FillEllipseA(Brush brush, ColorA color, ColorA secondColor, RectangleA rect)
        {
            GraphicsPath path1 = null, path2 = null;
            this.CreateEllipseA(rect, out path1, out path2);

            int low = svg.NextCharacterId;
            this.DrawAnimationElement(low, brush, color, secondColor, rect.X, rect.Y, path1, path2);

            path1.Dispose();
            path2.Dispose();
        }

        /// <summary>
        /// Create a regular path for the animation
        /// </summary>
        /// <param name="rect">Ellipse information</param>
        /// <param name="sourcePath">Starting path</param>
        /// <param name="endPath">Ending path</param>
        private void CreateEllipseA(RectangleA rect, out GraphicsPath sourcePath, out GraphicsPath endPath)
        {
            sourcePath = new GraphicsPath();
            endPath = new GraphicsPath();
            // The end ellipse is flattened, and the start path is copied from it, so both have the
            // same points.
            endPath.AddEllipse(rect.X.EndValue, rect.Y.EndValue, rect.Width.EndValue, rect.Height.EndValue);
            endPath.Flatten();
            
            // If start position is different add dW & dH & dX & dY values
            if( rect.Width.StartValue == 0 && rect.Height.StartValue == 0 )
            {
                // A start with zero width and height grows out of a point. The end ellipse is
                // scaled by 1 / end width on both axes around its centre, then moved to the start
                // centre. A 40 by 20 end ellipse starts as 1 by 0.5.
                Matrix move2 = new Matrix();

                move2.Scale( 1 / rect.Width.EndValue, 1 / rect.Width.EndValue);
                move2.Translate(-(rect.X.EndValue+rect.Width.EndValue/2f), -(rect.Y.EndValue+rect.Height.EndValue/2f));

                sourcePath.AddPath(endPath, false);
                sourcePath.Transform(move2);
                move2.Reset();
                move2.Translate(rect.X.StartValue + rect.Width.StartValue / 2f, rect.Y.StartValue + rect.Height.StartValue / 2f);
                sourcePath.Transform(move2);
                move2.Dispose();
            }
            else
            {
                // Otherwise the start is the end ellipse moved by the start-minus-end position.
                // The start width and height are not applied.
                Matrix move2 = new Matrix();
                move2.Translate(rect.X.StartValue-rect.X.EndValue, rect.Y.StartValue-rect.Y.EndValue);
                sourcePath.AddPath(endPath, false);
                sourcePath.Transform(move2);
                move2.Dispose();
            }
        }


        /// <summary>
        /// Standard Graphics DrawPolygonA method with animation capabilites.
        /// </summary>
        /// <param name="pen">Pen object</param>
        /// <param name="color">Element color</param>
        /// <param name="points">Polygon post information</param>
        public void DrawPolygonA(Pen pen, ColorA color, PointA[] points)
        {
            // An empty array draws nothing. Timing comes from the first point.
            if (points.Length > 0)
            {
                GraphicsPath path1 = null, path2 = null;
                this.CreatePolygonA( points, out path1, out path2);

                int low = svg.NextCharacterId;
                this.DrawLine( low, pen, color, points[0].X, points[0].Y, path1, path2);

                path1.Dispose();
                path2.Dispose();
            }

        }

        /// <summary>
        /// Standard Graphics FillPolygonA method with animation capabilites.
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <param name="color">Element color</param>
        /// <param name="secondColor">Element second color, used in case of gradient fill</param>
        /// <param name="points">Polygon post information</param>
        public void FillPolygonA(Brush brush, ColorA color, ColorA secondColor, PointA[] points)
        {
            // An empty array draws nothing. Timing comes from the first point.
            if (points.Length > 0)
            {
                GraphicsPath path1 = null, path2 = null;
                this.CreatePolygonA(points, out path1, out path2);

                int low = svg.NextCharacterId;
                this.DrawAnimationElement(low, brush, color, secondColor, points[0].X, points[0].Y, path1, path2);

                path1.Dispose();
                path2.Dispose();
            }
        }


        /// <summary>
        /// Create polygon regular paths
        /// </summary>
        /// <param name="points"></param>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        private void CreatePolygonA(PointA[] points, out GraphicsPath path1, out GraphicsPath path2)
        {
            path1 = new GraphicsPath();
            path2 = new GraphicsPath();
            // Fewer than three points leave both paths empty.
            if (points.Length > 2)
            {
                PointF[] startValue = new PointF[points.Length];
                PointF[] endValue = new PointF[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    startValue[i] = new PointF(points[i].X.StartValue, points[i].Y.StartValue);
                    endValue[i] = new PointF(points[i].X.EndValue, points[i].Y.EndValue);
                }

                path1.AddPolygon(startValue);
                path2.AddPolygon(endValue);
                // Both paths are flattened so they hold only straight segments.
                path1.Flatten();
                path2.Flatten();

                RectangleF rect2 = path2.GetBounds();
                PointF[] p = path1.PathPoints;

                Matrix move2;
                // A start polygon with zero width or height is replaced by the end polygon. It is
                // squeezed to one unit along each flat axis and placed at the first start point's
                // coordinate on that axis.
                if (path1.GetBounds().Width == 0 || path1.GetBounds().Height == 0)
                {
                    move2 = new Matrix();
                    float xScale = 1;
                    float yScale = 1;
                    float xOffset = 0;
                    float yOffset = 0;
                    float sourceX = 0;
                    float sourceY = 0;
                    if (path1.GetBounds().Width == 0)
                    {
                        xScale = 1 / rect2.Width;
                        xOffset = -(rect2.X + rect2.Width / 2);
                        sourceX = p[0].X;
                    }
                    if (path1.GetBounds().Height == 0)
                    {
                        yScale = 1 / rect2.Height;
                        yOffset = -(rect2.Y + rect2.Height / 2);
                        sourceY = p[0].Y;
                    }
                    // Prepend order: translate to the centre first, then scale. Example: end
                    // bounds X from 20 to 60 with start points all at x = 30 give x' = (x - 40) /
                    // 40 + 30, so the start spans 29.5 to 30.5. An axis that is not flat keeps the
                    // end polygon's coordinates, since its scale is 1 and its offsets are 0.
                    move2.Scale(xScale, yScale);
                    move2.Translate(xOffset, yOffset);
                    path1.Reset();
                    path1.AddPath(path2, false);
                    path1.Transform(move2);
                    move2.Reset();
                    move2.Translate(sourceX, sourceY);
                    path1.Transform(move2);
                    move2.Dispose();
                }
            }
        }

        /// <summary>
        /// Draw the text with spicified color and position that has animation capabilites.
        /// </summary>
        /// <param name="s">String to draw</param>
        /// <param name="font">Font</param>
        /// <param name="brush">Brush</param>
        /// <param name="format">Format</param>
        /// <param name="colorA">Color animation</param>
        /// <param name="rectA">Position animation</param>
        public void DrawStringA(string s, Font font, Brush brush, StringFormat format, ColorA colorA, RectangleA rectA)
        {
            if (s.Trim().Length > 0)
            {
                // Create solid color brush for start position
                Color color;
                // Text whose colour changes over time starts fully transparent (alpha 0) and gets
                // its colour from the placement. Otherwise it is drawn in its end colour.
                if (colorA.StartColor == colorA.EndColor || colorA.StartTime == colorA.EndTime)
                {
                    color = colorA.EndColor;
                }
                else
                {
                    color = Color.FromArgb(0, 0, 0, 0);
                }
                int low = svg.NextCharacterId;
                // Draw start text by setting special
                this.svg.PlaceObjectsEnabled = false;
                this.DrawString(s, font, new SolidBrush(color), new RectangleF(rectA.X.StartValue, rectA.Y.StartValue, rectA.Width.StartValue, rectA.Height.StartValue), format);
                this.svg.PlaceObjectsEnabled = true;

                // Animate text
                Color endColor = colorA.EndColor;
                // A solid brush's colour takes the place of colorA.EndColor.
                if (brush is SolidBrush)
                    endColor = ((SolidBrush)brush).Color;
                // Position timing comes from rectA.X; rectA.Y adds only its offset.
                this.DrawAnimationElement(low, endColor, colorA, rectA.X, rectA.Y);
            }
        }

        /// <summary>
        /// Draw the text with spicified color and position that has animation capabilites.
        /// </summary>
        /// <param name="s">String to draw</param>
        /// <param name="font">Font</param>
        /// <param name="brush">Brush</param>
        /// <param name="format">Format</param>
        /// <param name="colorA">Color animation</param>
        /// <param name="pointA">Position animation</param>
        public void DrawStringA(string s, Font font, Brush brush, StringFormat format, ColorA colorA, PointA pointA)
        {
            if (s.Trim().Length > 0)
            {

                // Create solid color brush for start position
                Color color;
                if (colorA.StartColor == colorA.EndColor || colorA.StartTime == colorA.EndTime)
                {
                    color = colorA.EndColor;
                }
                else
                {
                    color = Color.FromArgb(0, 0, 0, 0);
                }
                int low = svg.NextCharacterId;
                // Draw start text by setting special
                this.svg.PlaceObjectsEnabled = false;
                using (SolidBrush deb = new SolidBrush(color))
                {
                    this.DrawString(s, font, deb, new PointF(pointA.X.StartValue, pointA.Y.StartValue), format);
                }
                this.svg.PlaceObjectsEnabled = true;

                // Animate text
                Color endColor = colorA.EndColor;
                if (brush is SolidBrush)
                    endColor = ((SolidBrush)brush).Color;
                // Position timing comes from pointA.X; pointA.Y adds only its offset.
                this.DrawAnimationElement(low, endColor, colorA, pointA.X, pointA.Y);
            }
        }

        /// <summary>
        /// Helper function to convert seconds to frames
        /// </summary>
        /// <param name="seconds">Seconds</param>
        /// <returns>Frames</returns>
        private int GetFrames(double seconds)
        {
            // Seconds are multiplied by the frame rate and rounded to whole frames, so at 12 fps
            // 1.5 s is 18 frames. Math.Round rounds halves to even, so 2.5 frames become 2.
            return (int)(Math.Round(seconds * common.AnimationManager.NumberOfFamesPerSecond));
        }

        /// <summary>
        /// Animates path by changing its points.
        /// </summary>
        /// <param name="low">Draw time.</param>
        /// <param name="graphCol">Colors.</param>
        /// <param name="graphTime">Times.</param>
        /// <param name="graphValue">Values.</param>
        private void DrawAnimationElement(int low, ColorA graphCol, ValueA graphTime, ValueA graphValue)
        {
            // Special case - different time and value in the same time (column flip)
            bool valTimeSplited = false;
            // Split placement applies only when a colour change does not overlap the time window.
            // graphValue takes part only in this test.
            if (graphCol.StartColor != graphCol.EndColor && graphCol.StartTime != graphCol.EndTime)
            {
                if (graphTime.StartTime != graphTime.EndTime || graphValue.StartTime != graphValue.EndTime)
                {
                    if (graphCol.StartTime >= graphTime.EndTime)
                    {
                        valTimeSplited = true;
                    }
                    if (graphCol.EndTime <= graphTime.StartTime)
                    {
                        valTimeSplited = true;
                    }
                }
            }

            // Animate color
            double minTime = double.MaxValue;
            double maxTime = double.MinValue;
            if (graphCol.StartColor != graphCol.EndColor)
            {
                // A colour change sets the window when it has a duration or happens at a non-zero
                // time. An instant change at time 0 does not set it.
                if (graphCol.StartTime != graphCol.EndTime || graphCol.StartTime != 0)
                {
                    minTime = graphCol.StartTime;
                    maxTime = graphCol.EndTime;
                }
            }

            if (valTimeSplited)
            {
                // This placement covers only the colour phase. The window is then reset so the
                // value window starts fresh.
                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    graphCol.Repeat,
                    graphCol.RepeatDelay );
                animation.bkz = groupID;
                svg.Placements.Add(animation);

                // Reset animation time.
                minTime = double.MaxValue;
                maxTime = double.MinValue;
            }

            // Animate value
            if (graphTime.StartTime != graphTime.EndTime)
            {
                // Windows are merged: colour from 0 to 2 s and value from 1 to 3 s give one window
                // from 0 to 3 s.
                minTime = Math.Min(minTime, graphTime.StartTime);
                maxTime = Math.Max(maxTime, graphTime.EndTime);
            }

            if (valTimeSplited)
            {
                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    graphTime.Repeat,
                    graphTime.RepeatDelay );
            }

            // Animated color and value at the same time
            if (!valTimeSplited)
            {
                // If both colour and value repeat, the value's delay wins because it is assigned
                // last.
                bool repeat = false;
                double delay = 0;
                if (graphCol.StartTime != graphCol.EndTime && graphCol.Repeat)
                {
                    repeat = true;
                    delay = graphCol.RepeatDelay;
                }
                if (graphTime.StartTime != graphTime.EndTime && graphTime.Repeat)
                {
                    repeat = true;
                    delay = graphTime.RepeatDelay;
                }

                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    repeat,
                    delay );
                // groupID links this placement to the other phase of a split draw; it is -1
                // outside a split.
                animation.bkz = groupID;
                svg.Placements.Add(animation);
            }
        }

        /// <summary>
        /// Animates an element by moving it and changing its color.
        /// </summary>
        /// <param name="low">Draw time.</param>
        /// <param name="color">Element color.</param>
        /// <param name="graphCol">Colors.</param>
        /// <param name="valueX">X values and times.</param>
        /// <param name="valueY">Y values.</param>
        private void DrawAnimationElement(int low, Color color, ColorA graphCol, ValueA valueX, ValueA valueY)
        {
            // Special case - different time and value in the same time
            bool valTimeSplited = false;
            // tempPath stays true when the move ends before the colour starts. It becomes false
            // when the colour ends before the move starts.
            bool tempPath = true;
            if (graphCol.StartColor != graphCol.EndColor && graphCol.StartTime != graphCol.EndTime)
            {
                if (valueX.StartValue != valueX.EndValue || valueY.StartValue != valueY.EndValue)
                {
                    if (valueX.StartTime != valueX.EndTime || valueX.StartTime != valueX.EndTime)
                    {
                        if (graphCol.StartTime >= valueX.EndTime)
                        {
                            valTimeSplited = true;
                        }
                        if (graphCol.EndTime <= valueX.StartTime)
                        {
                            valTimeSplited = true;
                            tempPath = false;
                        }
                    }
                }
            }


            // Animata color
            double minTime = double.MaxValue;
            double maxTime = double.MinValue;
            if (graphCol.StartColor != graphCol.EndColor && graphCol.StartTime != graphCol.EndTime)
            {
                minTime = graphCol.StartTime;
                maxTime = graphCol.EndTime;
            }


            if (valTimeSplited)
            {
                // Colour-phase placement. It carries the position offset only when the move comes
                // first.
                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    graphCol.Repeat,
                    graphCol.RepeatDelay,
                    graphCol.StartColor,
                    graphCol.EndColor,
                    tempPath ? new SizeF(valueX.StartValue - valueX.EndValue, valueY.StartValue - valueY.EndValue) : SizeF.Empty);
                animation.bkx = false;
                // Both split placements carry the shape id low.
                animation.bkz = low;
                svg.Placements.Add(animation);

                // Reset animation time
                minTime = double.MaxValue;
                maxTime = double.MinValue;
            }

            // Animata value
            if (valueX.StartValue != valueX.EndValue || valueY.StartValue != valueY.EndValue)
            {
                if (valueX.StartTime != valueX.EndTime)
                {
                    minTime = Math.Min(minTime, valueX.StartTime);
                    maxTime = Math.Max(maxTime, valueX.EndTime);
                }
            }

            if (valTimeSplited)
            {
                // Movement phase with the colour held: the start colour if it changes afterwards,
                // or the end colour if it has already changed.
                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    valueX.Repeat,
                    valueX.RepeatDelay,
                    tempPath ? graphCol.StartColor : graphCol.EndColor,
                    tempPath ? graphCol.StartColor : graphCol.EndColor,
                    new SizeF(valueX.StartValue - valueX.EndValue, valueY.StartValue - valueY.EndValue) );
                animation.bky = false;
                animation.bkz = low;
                svg.Placements.Add(animation);
            }

            // Animate color and value at the same time
            if (!valTimeSplited)
            {
                bool repeat = false;
                double delay = 0;
                // Same repeat rule as above: the movement's delay overrides the colour's.
                if (graphCol.Repeat && graphCol.StartTime != graphCol.EndTime)
                {
                    repeat = true;
                    delay = graphCol.RepeatDelay;
                }
                if (valueX.Repeat && valueX.StartTime != valueX.EndTime)
                {
                    repeat = true;
                    delay = valueX.RepeatDelay;
                }

                // The offset is start minus end on each axis, so X moving from 10 to 50 gives -40.
                // With no colour duration, the end colour is shown from the start.
                ObjectPlacement animation = new ObjectPlacement(
                    low,
                    this.graph.Transform,
                    GetFrames(minTime),
                    GetFrames(maxTime),
                    repeat,
                    delay,
                    graphCol.StartTime == graphCol.EndTime ? graphCol.EndColor : graphCol.StartColor,
                    graphCol.EndColor,
                    new SizeF(valueX.StartValue - valueX.EndValue, valueY.StartValue - valueY.EndValue));
                // An unsplit text element is linked to nothing.
                animation.bkz = -1;
                svg.Placements.Add(animation);
            }

        }


        /// <summary>
        /// Draws animated image.
        /// </summary>
        /// <param name="image">Image to draw.</param>
        /// <param name="imageAttrs">Image attributes.</param>
        public void DrawImageA(Image image, RectangleA destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
        {
            // Tiling is off only during this call and is turned back on afterwards.
            this.tiling = false;
            ColorA colorA = new ColorA();
            colorA.StartColor = Color.Transparent;
            colorA.EndColor = Color.Transparent;
            ColorA secondColorA = new ColorA();
            secondColorA.StartColor = Color.Transparent;
            secondColorA.EndColor = Color.Transparent;
            this.FillRectangleA(new TextureBrush(image), colorA, secondColorA, destRect);
            this.tiling = true;
        }

        /// <summary>
        /// Helper function - create non zero color.
        /// </summary>
        /// <param name="colorA">Source color.</param>
        /// <returns></returns>
        private ColorA GetNonZeroColor(ColorA colorA)
        {
            // Equal colours get the start red channel raised by one, so start and end differ. For
            // example, (255, 10, 20, 30) becomes (255, 11, 20, 30). With red already at 255 the
            // colour stays the same. Color.Empty is left as it is.
            if (colorA.StartColor == colorA.EndColor)
            {
                if (!colorA.StartColor.IsEmpty)
                {
                    int red = (colorA.StartColor.R + 1);
                    if (red > 255)
                        --red;
                    colorA.StartColor = Color.FromArgb((int)colorA.StartColor.A, red, (int)colorA.StartColor.G, (int)colorA.StartColor.B);
                }
            }
            // Callers must use the returned value; alpha, green and blue are kept.
            return colorA;
        }

        #endregion

        #region Other

        internal void Initialize(Stream stream, Size size)
        {
            // Must run before any drawing: it creates the writer and writes the header at this
            // size, which PlayAnimation reuses.
            this.size = size;
            this.svg = new SwfWriter(stream);
            this.svg.WriteHeader(size);
        }

        internal void PlayAnimation()
        {
            // Call after all elements are drawn; frame rate and counts come from the animation
            // manager.
            this.svg.WriteAnimatedFrames(
                this.size,
                common.AnimationManager.NumberOfFamesPerSecond,
                common.AnimationManager.NumberOfFames,
                common.AnimationManager.NumberOfNonRepeatedFames, 
                common.AnimationManager.btu,
                common.AnimationManager.btv);
        }

        

        /// <summary>
        /// Sets gradient fill
        /// </summary>
        /// <param name="gBeginColor">First gradient color</param>
        /// <param name="gEndColor">Second gradient color</param>
        /// <param name="type">Gradient type</param>
        public void SetGradient(Color gBeginColor, Color gEndColor, GradientType type)
        {
            this.gradType = type;
            this.gradBeginColor = gBeginColor;
            this.gradEndColor = gEndColor;
        }

        /// <summary>
        /// Standard Graphics MeasureString method
        /// </summary>
        /// <param name="text">Text to measure</param>
        /// <param name="font">Text font</param>
        /// <param name="layoutArea">Text area</param>
        /// <param name="stringFormat">Text format</param>
        /// <returns>Bounding box of string</returns>
        public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
        {
            return graph.MeasureString(text, font, layoutArea, stringFormat);
        }

        /// <summary>
        /// Standard Graphics MeasureString method
        /// </summary>
        /// <param name="text">Text to measure</param>
        /// <param name="font">Text font</param>
        /// <returns>Bounding box of string</returns>
        public SizeF MeasureString(string text, Font font)
        {
            return graph.MeasureString(text, font);
        }

        /// <summary>
        /// Standard Graphics Save method
        /// </summary>
        /// <returns>Graphics state object</returns>
        public GraphicsState Save()
        {
            return graph.Save();
        }

        /// <summary>
        /// Standard Graphics Restore method
        /// </summary>
        /// <param name="gstate">Restore state</param>
        public void Restore(GraphicsState gstate)
        {
            this.graph.Restore(gstate);
            this.Transform = this.graph.Transform;
        }

        /// <summary>
        /// Standard Graphics ResetClip method
        /// </summary>
        public void ResetClip()
        {
            this.graph.ResetClip();
        }

        /// <summary>
        /// Standard Graphics SetClip method
        /// </summary>
        /// <param name="rect">Clip rectangle</param>
        public void SetClip(RectangleF rect)
        {
            this.graph.SetClip( rect );
        }

        /// <summary>
        /// Standard Graphics SetClip method
        /// </summary>
        /// <param name="path">Clip path</param>
        /// <param name="combineMode">Clip combine mode</param>
        public void SetClip(GraphicsPath path, CombineMode combineMode)
        {
            this.graph.SetClip( path, combineMode );
        }

        /// <summary>
        /// Standard Graphics TranslateTransform method
        /// </summary>
        /// <param name="dx">Translation at x</param>
        /// <param name="dy">Translation at y</param>
        public void TranslateTransform(float dx,float dy)
        {
            this.graph.TranslateTransform( dx, dy );
        }

        /// <summary>
        /// Gets the color of the brush.
        /// </summary>
        /// <param name="brush">Brush object</param>
        /// <returns>Brush color</returns>
        private Color GetBrushColor( Brush brush )
        {
            // Linear gradient brushes give their first colour. Brushes other than solid and linear
            // gradient give Color.Empty.
            Color brushColor = Color.Empty;

            // check the brush type
            if( brush is SolidBrush )
            {
                brushColor = ((SolidBrush)brush).Color;
            }
            else if( brush is LinearGradientBrush )
            {
                brushColor = ((LinearGradientBrush)brush).LinearColors[0];
            }

            // return the color
            return brushColor;
        }

        /// <summary>
        /// Standard Graphics BeginSelection method
        /// </summary>
        /// <remarks>
        /// Sets URL and tooltip attributes to some area on image that is compatible with ImageMapBase.
        /// </remarks>
        /// <param name="url">URL</param>
        /// <param name="tooltip">Tooltip</param>
        public void BeginSelection( string url, string tooltip )
        {
            // URLs are compared in lower case. A non-empty URL that starts with none of the three
            // decoded prefixes gets the last decoded prefix in front. An empty URL stays empty,
            // and a null URL throws.
            if( url.Length > 0 &&
                !url.ToLower().StartsWith(StringDecoder.Decode("ᓑᓝᓝᓙ" )) &&
                !url.ToLower().StartsWith(StringDecoder.Decode("ᓖᓊᓒᓕᓝᓘ" )) &&
                !url.ToLower().StartsWith(StringDecoder.Decode("ᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝ" ))
                )
            {
                url = StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘ" ) + url;
            }
            // Link and tooltip apply to shapes written until EndSelection.
            this.svg.PrimaryText = url;
            this.svg.SecondaryText = tooltip;
        }

        /// <summary>
        /// Standard Graphics EndSelection method
        /// </summary>
        /// <remarks>
        /// Clears URL and tooltip attributes.
        /// </remarks>
        public void EndSelection()
        {
            // Cleared so that following shapes carry no link or tooltip.
            this.svg.PrimaryText = System.String.Empty;
            this.svg.SecondaryText = System.String.Empty;
        }

        #endregion // Other

        /// <summary>
        /// Widens line path
        /// </summary>
        /// <param name="pen">Pen object.</param>
        /// <param name="pt1">First line point.</param>
        /// <param name="pt2">Second line point.</param>
        internal static GraphicsPath CreateLinePath( Pen pen, PointF pt1,PointF pt2 )
        {
            // Create path for widening
            GraphicsPath path = new GraphicsPath();
            try
            {
                // The caller owns the returned path. Any exception is swallowed, and the path is
                // returned as far as it was built.
                path.AddLine(pt1,pt2);

                // Widen path
                if (ChartGraphics.a( path ))
                {
                    path.Widen( pen );
                }

                // Fix two common widening issues
                bool isHorizontal = (pt1.Y == pt2.Y);
                bool isVertical = (pt1.X == pt2.X);

                RectangleF boundRect = RectangleF.Empty;

                // For axis-aligned lines only: when widening leaves the band thicker than the pen,
                // its two edges are snapped to whole units around the line.
                if( isHorizontal || isVertical )
                {
                    PointF[] points = path.PathPoints;
                    byte[] types = path.PathTypes;
                    // penWidth is half the pen width rounded down, and penWidthPlus is one more.
                    // Pen 3 at y = 10 puts the edges at 9 and 12; pen 4 gives 8 and 13.
                    int penWidthPlus = ((int)(pen.Width/2)) + 1;
                    int penWidth = ((int)(pen.Width/2));
                    boundRect = path.GetBounds();

                    bool pathChanged = false;

                    // A zero-length line is both horizontal and vertical, so both rewrites can
                    // run.
                    if(isHorizontal && boundRect.Height > pen.Width)
                    {
                        pathChanged = true;
                        for( int i = 0; i < points.Length; i++ )
                        {
                            // Points on the top bound go to the upper edge and all others to the
                            // lower edge. X is kept, so line ends and dash gaps are unchanged.
                            if(points[i].Y == boundRect.Y)
                            {
                                points[i].Y = pt1.Y - penWidth;
                            }
                            else
                            {
                                points[i].Y = pt1.Y + penWidthPlus;
                            }
                        }
                    }
                    if(isVertical && boundRect.Width > pen.Width)
                    {
                        pathChanged = true;
                        for( int i = 0; i < points.Length; i++ )
                        {
                            if(points[i].X == boundRect.X)
                            {
                                points[i].X = pt1.X - penWidth;
                            }
                            else
                            {
                                points[i].X = pt1.X + penWidthPlus;
                            }
                        }
                    }

                    if(pathChanged)
                    {
                        path.Dispose();
                        // The path is rebuilt from the edited points with the original point
                        // types, so its segment structure is kept.
                        path = new GraphicsPath( points, types );
                    }
                }
            }
            catch{}

            return path;
        }
    }
}
