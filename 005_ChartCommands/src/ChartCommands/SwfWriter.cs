/*
 * Builds an SWF movie from chart drawing calls. Each draw method encodes a shape, and any bitmap
 * it uses, into a private BitWriter buffer, back-patches the tag length, appends a PlaceObject2
 * and copies the result into swfStream. WriteHeader must be called first: it creates the button
 * streams and Placements, and writes a header whose length, frame rate and frame count are
 * placeholders. WriteAnimatedFrames must be called last: it emits the buffered buttons, the
 * per-frame placements from Placements and the closing actions, then seeks back and patches the
 * header. Character ids from NextCharacterId double as display depths. Shapes drawn while
 * PrimaryText or SecondaryText is set also get an invisible hit-area button.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	internal class SwfWriter
	{
		/// <summary>
		/// Set only for FileStream targets; the finished movie is copied here and the stream closed
		/// at the end of WriteAnimatedFrames.
		/// </summary>
		private Stream outputStream;

		/// <summary>
		/// Receives all top-level tags and must be seekable, because the header is patched after
		/// everything else is written. It is either the caller's MemoryStream or a private buffer
		/// for FileStream targets.
		/// </summary>
		private MemoryStream swfStream;
		/// <summary>
		/// Receives DefineButton2 tags and their placements while deferButtons is false;
		/// WriteAnimatedFrames copies it into the movie before any frame is shown.
		/// </summary>
		private MemoryStream buttonStream;
		/// <summary>
		/// Receives buttons built while deferButtons is set. It is copied in only after frames 0
		/// through firstFrame, so those buttons appear once the leading frames have played.
		/// </summary>
		private MemoryStream deferredButtonStream;

		/// <summary>
		/// Shared counter for every defined character: shapes, morph shapes, bitmaps and buttons.
		/// Each id is also used as the placement depth, so ids must not repeat within one movie.
		/// </summary>
		internal int NextCharacterId = 1;

		/// <summary>
		/// Created by WriteHeader and read by WriteFrames, which places each ObjectPlacement entry
		/// again on every frame it covers.
		/// </summary>
		internal ArrayList Placements;

		/// <summary>
		/// When either text is non-empty, every shape drawn afterwards gets a hit-area button
		/// through AddLinkButton. PrimaryText becomes a URL condition and SecondaryText becomes two
		/// rollover conditions.
		/// </summary>
		internal string PrimaryText = string.Empty;
		internal string SecondaryText = string.Empty;

		/// <summary>
		/// Set when any button gets rollover conditions. It raises the header byte patched at
		/// offset 3 from 4 to 6 and makes WriteEmbeddedPlayerButton emit its resource data.
		/// </summary>
		private bool hasActions;

		/// <summary>
		/// Resource bytes loaded on first use, kept for later calls and written verbatim into the
		/// movie.
		/// </summary>
		private byte[] playerButtonData;

		/// <summary>
		/// Routes DefineButton output to deferredButtonStream; MorphPathCore sets it only around
		/// the FillPath calls that build a button for a morph's final shape.
		/// </summary>
		private bool deferButtons;

		/// <summary>
		/// When false, WritePlaceObject writes nothing, so shapes and buttons are defined without
		/// being placed.
		/// </summary>
		internal bool PlaceObjectsEnabled = true;

		/// <summary>
		/// Fill style type codes written into shape records. None is a local marker: WriteFillStyle
		/// writes an empty fill style array for it instead of a code.
		/// </summary>
		private enum FillStyleType
		{
			SolidFill = 0x00,

			LinearGradientFill = 0x10,

			RadialGradientFill = 0x12,

			RepeatingBitmapFill = 0x40,

			ClippedBitmapFill = 0x41,

			NonSmoothedRepeatingBitmap = 0x42,

			NonSmoothedClippedBitmap = 0x43,

			None = 0xff,
		}

		/// <summary>
		/// Tag codes, placed in the upper ten bits of each tag header by WriteShortTagHeader and
		/// WriteLongTagHeader.
		/// </summary>
		private enum RecordTagType
		{
			EndTag = 0x00,

			DefineShape3 = 0x20,

			DefineButton2 = 0x22,

			PlaceObject2 = 0x1a,

			MorphShape = 0x2e,

			ShowFrame = 0x01,

			RemoveObject = 0x05,

			DefineBitsJpeg2 = 0x15,

			DoAction = 0x0c,

			SetBackColor = 0x09,
		}

		/// <summary>
		/// Hidden so that an instance always has a target stream.
		/// </summary>
		private SwfWriter() { }

		/// <summary>
		/// Only FileStream and MemoryStream targets are recognised. A MemoryStream is written in
		/// place, while a FileStream gets a private buffer that is flushed to it at the end.
		/// </summary>
		public SwfWriter(Stream stream)
		{
			if (stream is FileStream)
			{
				this.swfStream = new MemoryStream();
				this.outputStream = stream;
			}
			else if (stream is MemoryStream)
			{
				this.swfStream = (MemoryStream)stream;
			}
		}

		/// <summary>
		/// Resets per-movie state and writes the fixed header with placeholders, followed by a
		/// SetBackColor tag. WriteAnimatedFrames later overwrites the byte at offset 3, the length
		/// and the frame fields. It must be given the same size, so the rectangle record keeps the
		/// same bit length.
		/// </summary>
		public void WriteHeader(Size size)
		{
			this.hasActions = false;
			this.buttonStream = new MemoryStream();
			this.deferredButtonStream = new MemoryStream();
			this.Placements = new ArrayList();
			BitWriter writer = new BitWriter((Stream)this.swfStream);
			// Four fixed leading bytes; the fourth is overwritten at the end depending on
			// hasActions.
			writer.a((byte)70);
			writer.a((byte)87);
			writer.a((byte)83);
			writer.a((byte)4);
			// Placeholder for the total file length, patched once the stream is complete.
			writer.a(0);
			this.WriteRectRecord(writer, new RectangleF(new PointF(0, 0), (SizeF)size));
			// Frame rate and frame count placeholders, also patched at the end.
			writer.a((short)0);
			writer.a((short)0);
			// Three payload bytes for red, green and blue, all 0xff.
			this.WriteShortTagHeader(writer, RecordTagType.SetBackColor, 3);
			writer.a((byte)0xff);
			writer.a((byte)0xff);
			writer.a((byte)0xff);
		}

		/// <summary>
		/// Finishes the movie in a fixed order: static buttons, the optional embedded resource,
		/// frames 0 through firstFrame, deferred buttons, the animated frames, closing actions, the
		/// end tag and finally the patched header.
		/// </summary>
		public void WriteAnimatedFrames(Size size, int frameRate, int lastFrame, int firstFrame, bool loop, double loopDelay)
		{
			this.buttonStream.WriteTo(this.swfStream);
			this.WriteEmbeddedPlayerButton();
			this.WriteFrames(0, firstFrame, frameRate);
			this.deferredButtonStream.WriteTo(this.swfStream);
			// When lastFrame is not beyond firstFrame, the movie is treated as still and no
			// further frames are written from Placements.
			bool animated = lastFrame > firstFrame;
			if (loop)
			{
				if (animated)
				{
					// Extends the span in whole multiples of the animation length until it lasts
					// at least loopDelay seconds. For example, firstFrame 10, lastFrame 30,
					// frameRate 20 and loopDelay 2 need 40 frames, so lastFrame becomes 50 after
					// one step. The animated check guarantees a positive length, so the loop ends.
					int animationLength = lastFrame - firstFrame;
					while ((lastFrame - firstFrame) < (loopDelay * frameRate))
					{
						lastFrame += animationLength;
					}
				}
			}
			BitWriter writer = new BitWriter((Stream)this.swfStream);
			if (animated)
			{
				this.WriteFrames(firstFrame, lastFrame, frameRate);
				// The six-byte action body is a code byte, a two-byte length of 2, this two-byte
				// value and a zero terminator. The value is firstFrame + 1, or 0 when looping.
				short gotoFrame = (short)(firstFrame + 1);
				if (loop)
				{
					gotoFrame = 0;
				}
				this.WriteShortTagHeader(writer, RecordTagType.DoAction, 6);
				writer.a((byte)0x81);
				writer.a((short)0x02);
				writer.a(gotoFrame);
				writer.a((byte)0x00);
				this.WriteShortTagHeader(writer, RecordTagType.DoAction, 2);
				writer.a((byte)0x06);
				writer.a((byte)0x00);
			}
			else if (loop)
			{
				// A still chart that loops gets loopDelay * frameRate empty frames before its
				// actions, with any fraction rounded up by the < test; 1.5 s at 12 fps writes 18
				// ShowFrame tags.
				for (int frame = 0; frame < (loopDelay * frameRate); frame++)
				{
					this.WriteShortTagHeader(writer, RecordTagType.ShowFrame, 0);
				}
				this.WriteShortTagHeader(writer, RecordTagType.DoAction, 6);
				writer.a((byte)0x81);
				writer.a((short)0x02);
				writer.a((short)0x00);
				writer.a((byte)0x00);
				this.WriteShortTagHeader(writer, RecordTagType.DoAction, 2);
				writer.a((byte)0x06);
				writer.a((byte)0x00);
			}
			else
			{
				this.WriteShortTagHeader(writer, RecordTagType.DoAction, 2);
				writer.a((byte)0x07);
				writer.a((byte)0x00);
			}
			this.WriteShortTagHeader(writer, RecordTagType.ShowFrame, 0);
			this.WriteShortTagHeader(writer, RecordTagType.EndTag, 0);
			// Back-patches the header now that hasActions and the final length are known. The
			// rectangle must encode to the same bit length as in WriteHeader, or the fields after
			// it would shift.
			this.swfStream.Seek(3, SeekOrigin.Begin);
			writer.a((byte)(((this.hasActions) ? 0x06 : 0x04)));
			writer.a((int)this.swfStream.Length);
			this.WriteRectRecord(writer, new RectangleF(new PointF(0, 0), (SizeF)size));
			// Frame rate in 8.8 fixed point: 12 fps becomes 0x0C00.
			writer.a((short)(frameRate * 0x100));
			// Frame count is lastFrame + 1, using lastFrame after any loop extension.
			writer.a((short)(lastFrame + 1));
			// For FileStream targets the buffer is copied out and both streams are closed; a
			// caller-supplied MemoryStream is left open.
			if (this.outputStream != null)
			{
				this.swfStream.WriteTo(this.outputStream);
				this.outputStream.Close();
				this.swfStream.Close();
			}
			this.buttonStream.Close();
			this.deferredButtonStream.Close();
		}

		/// <summary>
		/// Encodes one straight edge from start to end, with no fill. The bounds are the box
		/// spanning both points: (30,10) and (10,20) give X 10, Y 10, width 20, height 10.
		/// </summary>
		internal void DrawRectangleFromPoints(Color color, int width, PointF start, PointF end, System.Drawing.Drawing2D.Matrix matrix)
		{
			BitWriter writer = new BitWriter();
			RectangleF bounds = RectangleF.Empty;
			bounds.X = Math.Min(start.X, end.X);
			bounds.Y = Math.Min(start.Y, end.Y);
			bounds.Width = Math.Max(start.X, end.X) - bounds.X;
			bounds.Height = Math.Max(start.Y, end.Y) - bounds.Y;
			// The id is taken first so that the shape header, the placement and any link button
			// all refer to it.
			int shapeId = this.NextCharacterId++;
			this.WriteShapeHeader(writer, shapeId, bounds, FillStyleType.None, Color.Empty, color, width);
			// Coordinates are converted to twips (1/20 unit) and truncated. The move is absolute;
			// the edge is relative to it.
			this.WriteStyleChange(writer, false, true, (int)(start.X * 20), (int)(start.Y * 20));
			this.WriteLineTo(writer, (int)((end.X - start.X) * 20), (int)((end.Y - start.Y) * 20));
			this.WriteEndShapeRecord(writer);
			writer.cle();
			// The 6 subtracted is the long tag header written first (two-byte code plus four-byte
			// length), which its own length field must not count.
			int tagLength = (int)writer.a() - 6;
			// Rewinds to overwrite the zero-length header placed by WriteShapeHeader, then returns
			// to the end to append the placement.
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			// The placement follows the definition in the same buffer, so the shape is defined
			// before it is placed.
			this.WritePlaceObject(writer, shapeId, matrix);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			// Adds a hit-area button over this shape only when PrimaryText or SecondaryText is
			// set.
			this.AddLinkButton(shapeId, matrix);
		}

		/// <summary>
		/// Strokes the four sides of rect as one outline with no fill. Truncation toward zero makes
		/// opposite sides cancel exactly: a width of 10.37 gives +207 and -207 twips, so the path
		/// ends at its start.
		/// </summary>
		internal void DrawRectangle(Color color, int width, RectangleF rect, System.Drawing.Drawing2D.Matrix matrix)
		{
			BitWriter writer = new BitWriter();
			int shapeId = this.NextCharacterId++;
			this.WriteShapeHeader(writer, shapeId, rect, FillStyleType.None, Color.Empty, color, width);
			this.WriteStyleChange(writer, false, true, (int)(rect.X * 20), (int)(rect.Y * 20));
			this.WriteLineTo(writer, (int)(rect.Width * 20), 0);
			this.WriteLineTo(writer, 0, (int)(rect.Height * 20));
			this.WriteLineTo(writer, (int)(-1f * rect.Width * 20), 0);
			this.WriteLineTo(writer, 0, (int)(-1f * rect.Height * 20));
			this.WriteEndShapeRecord(writer);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			this.WritePlaceObject(writer, shapeId, matrix);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			this.AddLinkButton(shapeId, matrix);
		}

		/// <summary>
		/// Solid fill with no gradient and no image.
		/// </summary>
		internal void FillPath(Color color, GraphicsPath path, System.Drawing.Drawing2D.Matrix matrix)
		{
			this.FillPathWithStyle(color, path, GradientType.None, Color.Empty, null, false, matrix);
		}

		/// <summary>
		/// Defines a filled, unstroked shape from path. An image takes precedence over a gradient;
		/// otherwise the gradient type picks a linear or radial fill and its angle. The path is
		/// then flattened into straight edges in twips.
		/// </summary>
		internal void FillPathWithStyle(Color color, GraphicsPath path, GradientType gradientType, Color secondaryColor, Image image, bool tileImage, System.Drawing.Drawing2D.Matrix matrix)
		{
			// An empty path produces nothing and consumes no id.
			if (path.PointCount == 0)
			{
				return;
			}
			RectangleF bounds = path.GetBounds();
			FillStyleType fillType = FillStyleType.SolidFill;
			int bitmapId = -1;
			System.Drawing.Drawing2D.Matrix bitmapMatrix = null;
			if (image != null)
			{
				// The bitmap gets its own character id and DefineBitsJpeg2 tag, written to the
				// movie before the shape that references it.
				bitmapId = this.NextCharacterId++;
				this.WriteJpegBitmap(image, bitmapId);
				fillType = (tileImage ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill);
				bitmapMatrix = new System.Drawing.Drawing2D.Matrix();
				if ((fillType == FillStyleType.ClippedBitmapFill) || (fillType == FillStyleType.NonSmoothedClippedBitmap))
				{
					// Clipped fills stretch the image over the bounds. With bounds 100 wide and an
					// image 50 pixels wide, the x scale is 20 * 100 / 50 = 40 twips per image
					// pixel.
					bitmapMatrix.Translate(bounds.X, bounds.Y);
					bitmapMatrix.Scale(20f * bounds.Width / image.Width, 20f * bounds.Height / image.Height);
				}
				else
				{
					// Tiled fills use one image pixel per unit (20 twips) and start at the shape
					// origin.
					bitmapMatrix.Scale(20f, 20f);
				}
			}
			System.Drawing.Drawing2D.Matrix gradientMatrix = null;
			bool threeStops = false;
			if ((image == null) && (gradientType != GradientType.None))
			{
				fillType = (gradientType == GradientType.Center ? FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill);
				gradientMatrix = new System.Drawing.Drawing2D.Matrix();
				// Gradients are defined on a 32768-twip square centred on the origin, so the
				// matrix centres it on the bounds and scales it to their size. A width of 200
				// gives 200 * 20 / 32768 ≈ 0.122.
				gradientMatrix.Translate(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
				gradientMatrix.Scale(bounds.Width * 20f / 32768f, bounds.Height * 20f / 32768f);
				// Types not listed keep 0°, including Center, which is radial. The two centre
				// types add a third stop that repeats the first colour.
				float angle = 0f;
				if (gradientType == GradientType.DiagonalLeft)
				{
					angle = 45f;
				}
				else if (gradientType == GradientType.DiagonalRight)
				{
					angle = 135f;
				}
				else if (gradientType == GradientType.HorizontalCenter)
				{
					angle = 90f;
					threeStops = true;
				}
				else if (gradientType == GradientType.LeftRight)
				{
					angle = 0f;
				}
				else if (gradientType == GradientType.TopBottom)
				{
					angle = 90f;
				}
				else if (gradientType == GradientType.VerticalCenter)
				{
					angle = 0f;
					threeStops = true;
				}
				gradientMatrix.Rotate(angle);
			}
			BitWriter writer = new BitWriter();
			int shapeId = this.NextCharacterId++;
			this.WriteShapeHeader(writer, shapeId, bounds, fillType, color, bitmapId, bitmapMatrix, gradientMatrix, secondaryColor, threeStops, Color.Empty, 0);
			// Flatten turns curves into line segments in the caller's own path object, so the path
			// passed in is modified.
			path.Flatten();
			int pointIndex = 0;
			Point previous = Point.Empty;
			Point current = Point.Empty;
			Point figureStart = Point.Empty;
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			bool startFigure = true;
			// Each figure opens with an absolute move and continues with relative edges. A figure
			// ends when the next point has type 0 (a new start); if the current point carries the
			// 0x80 close flag, an edge back to figureStart is added. Types [0,1,1,129] give a move
			// and three edges, plus a closing edge after the loop.
			foreach (PointF point in points)
			{
				// Points with NaN coordinates are skipped without advancing pointIndex.
				if (float.IsNaN(point.X) || float.IsNaN(point.Y))
				{
					continue;
				}
				current = new Point((int)(point.X * 20), (int)(point.Y * 20));
				if (startFigure)
				{
					// Selects fill style 1 and no line style, matching the one-bit fill index
					// declared by WriteShapeHeader.
					this.WriteStyleChange(writer, true, false, current.X, current.Y);
					figureStart = new Point(current.X, current.Y);
					startFigure = false;
				}
				else
				{
					this.WriteLineTo(writer, current.X - previous.X, current.Y - previous.Y);
					if ((pointIndex < (points.Length - 1)) && (types[pointIndex + 1] == 0))
					{
						if ((types[pointIndex] & 128) == 128)
						{
							this.WriteLineTo(writer, figureStart.X - current.X, figureStart.Y - current.Y);
						}
						startFigure = true;
					}
				}
				previous = current;
				pointIndex++;
			}
			// Closes the last figure, which has no following start point to trigger the check
			// inside the loop.
			if ((types[points.Length - 1] & 128) == 128)
			{
				this.WriteLineTo(writer, figureStart.X - previous.X, figureStart.Y - previous.Y);
			}
			this.WriteEndShapeRecord(writer);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			this.WritePlaceObject(writer, shapeId, matrix);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			this.AddLinkButton(shapeId, matrix);
			// The matrices are only needed while the shape header is encoded and are disposed
			// here.
			if (bitmapMatrix != null)
			{
				bitmapMatrix.Dispose();
			}
			if (gradientMatrix != null)
			{
				gradientMatrix.Dispose();
			}
		}

		/// <summary>
		/// Uses the same walk as FillPathWithStyle, but with a line style and no fill; NaN points
		/// are not filtered here.
		/// </summary>
		internal void DrawPathOutline(Color color, int width, GraphicsPath path, System.Drawing.Drawing2D.Matrix matrix)
		{
			if (path.PointCount == 0)
			{
				return;
			}
			RectangleF bounds = path.GetBounds();
			BitWriter writer = new BitWriter();
			int shapeId = this.NextCharacterId++;
			this.WriteShapeHeader(writer, shapeId, bounds, FillStyleType.None, Color.Empty, color, width);
			path.Flatten();
			int pointIndex = 0;
			Point previous = Point.Empty;
			Point current = Point.Empty;
			Point figureStart = Point.Empty;
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			bool startFigure = true;
			foreach (PointF point in points)
			{
				current = new Point((int)(point.X * 20), (int)(point.Y * 20));
				if (startFigure)
				{
					// Selects line style 1 only.
					this.WriteStyleChange(writer, false, true, current.X, current.Y);
					figureStart = new Point(current.X, current.Y);
					startFigure = false;
				}
				else
				{
					this.WriteLineTo(writer, current.X - previous.X, current.Y - previous.Y);
					if ((pointIndex < (points.Length - 1)) && (types[pointIndex + 1] == 0))
					{
						if ((types[pointIndex] & 128) == 128)
						{
							this.WriteLineTo(writer, figureStart.X - current.X, figureStart.Y - current.Y);
						}
						startFigure = true;
					}
				}
				previous = current;
				pointIndex++;
			}
			if ((types[types.Length - 1] & 128) == 128)
			{
				this.WriteLineTo(writer, figureStart.X - previous.X, figureStart.Y - previous.Y);
			}
			this.WriteEndShapeRecord(writer);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			this.WritePlaceObject(writer, shapeId, matrix);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			this.AddLinkButton(shapeId, matrix);
		}

		/// <summary>
		/// Rectangle counterpart of FillPathWithStyle. It uses the same image and gradient setup
		/// over rect and writes the four sides as one closed fill outline.
		/// </summary>
		internal void FillRectangleWithStyle(Color color, RectangleF rect, GradientType gradientType, Color secondaryColor, Image image, bool tileImage, System.Drawing.Drawing2D.Matrix matrix)
		{
			FillStyleType fillType = FillStyleType.SolidFill;
			int bitmapId = -1;
			System.Drawing.Drawing2D.Matrix bitmapMatrix = null;
			if (image != null)
			{
				bitmapId = this.NextCharacterId++;
				this.WriteJpegBitmap(image, bitmapId);
				fillType = (tileImage ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill);
				bitmapMatrix = new System.Drawing.Drawing2D.Matrix();
				if ((fillType == FillStyleType.ClippedBitmapFill) || (fillType == FillStyleType.NonSmoothedClippedBitmap))
				{
					bitmapMatrix.Translate(rect.X, rect.Y);
					bitmapMatrix.Scale(20f * rect.Width / image.Width, 20f * rect.Height / image.Height);
				}
				else
				{
					bitmapMatrix.Scale(20f, 20f);
				}
			}
			System.Drawing.Drawing2D.Matrix gradientMatrix = null;
			bool threeStops = false;
			if ((image == null) && (gradientType != GradientType.None))
			{
				fillType = (gradientType == GradientType.Center ? FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill);
				gradientMatrix = new System.Drawing.Drawing2D.Matrix();
				gradientMatrix.Translate(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
				gradientMatrix.Scale(rect.Width * 20f / 32768f, rect.Height * 20f / 32768f);
				float angle = 0f;
				if (gradientType == GradientType.DiagonalLeft)
				{
					angle = 45f;
				}
				else if (gradientType == GradientType.DiagonalRight)
				{
					angle = 135f;
				}
				else if (gradientType == GradientType.HorizontalCenter)
				{
					angle = 90f;
					threeStops = true;
				}
				else if (gradientType == GradientType.LeftRight)
				{
					angle = 0f;
				}
				else if (gradientType == GradientType.TopBottom)
				{
					angle = 90f;
				}
				else if (gradientType == GradientType.VerticalCenter)
				{
					angle = 0f;
					threeStops = true;
				}
				gradientMatrix.Rotate(angle);
			}
			BitWriter writer = new BitWriter();
			int shapeId = this.NextCharacterId++;
			this.WriteShapeHeader(writer, shapeId, rect, fillType, color, bitmapId, bitmapMatrix, gradientMatrix, secondaryColor, threeStops, Color.Empty, 0);
			this.WriteStyleChange(writer, true, false, (int)(rect.X * 20), (int)(rect.Y * 20));
			this.WriteLineTo(writer, (int)(rect.Width * 20), 0);
			this.WriteLineTo(writer, 0, (int)(rect.Height * 20));
			this.WriteLineTo(writer, (int)(-1f * rect.Width * 20), 0);
			this.WriteLineTo(writer, 0, (int)(-1f * rect.Height * 20));
			this.WriteEndShapeRecord(writer);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			this.WritePlaceObject(writer, shapeId, matrix);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			this.AddLinkButton(shapeId, matrix);
			if (bitmapMatrix != null)
			{
				bitmapMatrix.Dispose();
			}
			if (gradientMatrix != null)
			{
				gradientMatrix.Dispose();
			}
		}

		/// <summary>
		/// End-of-shape record: a zero type bit followed by five zero flag bits.
		/// </summary>
		private void WriteEndShapeRecord(BitWriter writer)
		{
			writer.a(0, 1, false);
			writer.a(0, 5, false);
		}

		private int GetLongTagHeaderLength()
		{
			return 6;
		}

		/// <summary>
		/// Writes a style-change record with a move-to. The flag order is new styles, line style,
		/// second fill, first fill, move-to, so the fill index goes in the first fill slot. The
		/// move field width is one more than GetBitCount of the larger coordinate: x 200 and y -40
		/// give max(9, 7) + 1 = 10 signed bits each.
		/// </summary>
		private void WriteStyleChange(BitWriter writer, bool useFillStyle, bool useLineStyle, int x, int y)
		{
			int bits = Math.Max(this.GetBitCount(Math.Abs(x)), this.GetBitCount(Math.Abs(y))) + 1;
			writer.a(0, 1, false);
			writer.a(0, 1, false);
			writer.a(useLineStyle ? 1 : 0, 1, false);
			writer.a(0, 1, false);
			writer.a(useFillStyle ? 1 : 0, 1, false);
			writer.a(1, 1, false);
			writer.a(bits, 5, false);
			writer.a(x, bits, true);
			writer.a(y, bits, true);
			// Each style index is one bit, matching the index widths of 1 written by
			// WriteShapeHeader and WriteMorphEdges.
			if (useFillStyle)
			{
				writer.a(1, 1, false);
			}
			if (useLineStyle)
			{
				writer.a(1, 1, false);
			}
		}

		/// <summary>
		/// Writes a straight general edge with relative deltas. The 4-bit field stores bits - 2, so
		/// widths up to 17 fit, which covers deltas below 32768 twips in magnitude. deltaX 200 and
		/// deltaY 0 give bits 10, stored as 8.
		/// </summary>
		private void WriteLineTo(BitWriter writer, int deltaX, int deltaY)
		{
			int bits = Math.Max(this.GetBitCount(Math.Abs(deltaX)), this.GetBitCount(Math.Abs(deltaY)));
			bits++;
			writer.a(1, 1, false);
			writer.a(1, 1, false);
			writer.a(bits - 2, 4, false);
			writer.a(1, 1, false);
			writer.a(deltaX, bits, true);
			writer.a(deltaY, bits, true);
		}

		/// <summary>
		/// Writes the resource bytes only when some button carried rollover conditions. The
		/// resource names come from StringDecoder.Decode at run time, and the loaded object is cast
		/// to a byte array.
		/// </summary>
		private void WriteEmbeddedPlayerButton()
		{
			if (this.hasActions)
			{
				if (this.playerButtonData == null)
				{
					System.Resources.ResourceManager resources = null;
					resources = new System.Resources.ResourceManager(StringDecoder.Decode("ᒭᓞᓗᓍᓊᓜᒗᒬᓑᓊᓛᓝᓒᓗᓐᒗᓀᓎᓋᒬᓘᓗᓝᓛᓘᓕᒗᒼᓘᓞᓛᓌᓎᒬᓘᓍᓎᒗᒯᓕᓊᓜᓑᒗᒽᓘᓘᓕᓝᓒᓙᒼᓌᓛᓒᓙᓝ"), System.Reflection.Assembly.GetExecutingAssembly());
					this.playerButtonData = (byte[])resources.GetObject(StringDecoder.Decode("ᒽᓘᓘᓕᓝᒽᓒᓙᒼᓌᓛᓒᓙᓝ"));
				}
				this.swfStream.Write(this.playerButtonData, 0, this.playerButtonData.Length);
			}
		}

		/// <summary>
		/// PrimaryText and SecondaryText must not be null, since their lengths are read directly.
		/// </summary>
		private void AddLinkButton(int characterId, System.Drawing.Drawing2D.Matrix matrix)
		{
			if (this.PrimaryText.Length > 0 || this.SecondaryText.Length > 0)
			{
				this.DefineButton(characterId, this.PrimaryText, this.SecondaryText, matrix);
			}
		}

		/// <summary>
		/// Builds a DefineButton2 whose only record is a hit-test state showing characterId, so the
		/// button adds a clickable area but is not drawn. The button gets its own id and is placed
		/// with an identity matrix. The tag length and the action offset are written as zero first
		/// and patched once the conditions are known.
		/// </summary>
		internal void DefineButton(int characterId, string primaryText, string secondaryText, System.Drawing.Drawing2D.Matrix matrix)
		{
			BitWriter writer = new BitWriter();
			this.WriteLongTagHeader(writer, RecordTagType.DefineButton2, 0);
			int buttonId = this.NextCharacterId++;
			writer.a((short)buttonId);
			// Seven zero bits, then the menu flag set to false.
			writer.a(0, 7, false);
			writer.a(false);
			// Remembered so the action offset can be patched after the button record is written.
			long actionOffsetPosition = writer.a().Position;
			writer.a((short)0);
			// Four zero bits, then the state flags: hit-test on; down, over and up off.
			writer.a(0, 4, false);
			writer.a(true);
			writer.a(false);
			writer.a(false);
			writer.a(false);
			// Depth within the button and the character shown, both characterId.
			writer.a((short)characterId);
			writer.a((short)characterId);
			this.WriteMatrix(writer, matrix);
			// An empty colour transform, followed by the end-of-records byte.
			writer.a((byte)0x00);
			writer.a((byte)0x00);
			// Measured from the offset field itself to the first condition.
			long actionOffset = writer.a().Position - actionOffsetPosition;
			if (primaryText.Length > 0)
			{
				// The URL condition is last only when no rollover text follows it.
				this.WriteUrlCondition(writer, primaryText, secondaryText.Length == 0);
			}
			if (secondaryText.Length > 0)
			{
				this.hasActions = true;
				this.WriteRolloverConditions(writer, secondaryText);
			}
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineButton2, tagLength);
			// Patches the action offset after the tag length.
			writer.a().Seek(actionOffsetPosition, SeekOrigin.Begin);
			writer.a((short)actionOffset);
			writer.a().Seek(0, SeekOrigin.End);
			System.Drawing.Drawing2D.Matrix identity = new System.Drawing.Drawing2D.Matrix();
			this.WritePlaceObject(writer, buttonId, identity);
			identity.Dispose();
			((MemoryStream)writer.a()).WriteTo((this.deferButtons ? this.deferredButtonStream : this.buttonStream));
			writer.b();
		}

		/// <summary>
		/// Appends one condition whose action carries url and an empty string, each
		/// zero-terminated, so the length field is url.Length + 2 ("abc" gives 5). A condition that
		/// is not last stores its own size in its leading short; the last keeps 0, which ends the
		/// condition list.
		/// </summary>
		private void WriteUrlCondition(BitWriter writer, string url, bool isLastCondition)
		{
			BitWriter conditionWriter = new BitWriter();
			conditionWriter.a((short)0);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			// The fifth of the eight condition flags is the only one set.
			conditionWriter.a(true);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			// A seven-bit key code of zero, then the final flag bit.
			conditionWriter.a(0, 7, false);
			conditionWriter.a(false);
			conditionWriter.a((byte)131);
			conditionWriter.a((short)(url.Length + 2));
			this.WriteString(conditionWriter, url);
			this.WriteString(conditionWriter, "");
			// Zero byte ending this condition's action list.
			conditionWriter.a((byte)0);
			writer.cle();
			if (!isLastCondition)
			{
				int conditionLength = (int)conditionWriter.a();
				conditionWriter.a().Seek(0, SeekOrigin.Begin);
				conditionWriter.a((short)conditionLength);
			}
			((MemoryStream)conditionWriter.a()).WriteTo(writer.a());
			conditionWriter.b();
		}

		/// <summary>
		/// Appends two conditions, the first with the eighth flag set and the second with the
		/// seventh. Each action list has length-prefixed blocks under byte 150: the text (first
		/// condition only), a five-byte block of type byte 7 with value 1 or 0, and a name from
		/// StringDecoder.Decode. Bytes 61 and 23 and a zero end byte follow. The first condition
		/// stores its size; the second is last and keeps 0.
		/// </summary>
		private void WriteRolloverConditions(BitWriter writer, string text)
		{
			bool isLastCondition = false;
			BitWriter conditionWriter = new BitWriter();
			conditionWriter.a((short)0);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(true);
			conditionWriter.a(0, 7, false);
			conditionWriter.a(false);
			conditionWriter.a((byte)150);
			// The length covers the type byte, the text and its terminator, so "Hi" gives 4.
			conditionWriter.a((short)(text.Length + 1 + 1));
			conditionWriter.a((byte)0);
			this.WriteString(conditionWriter, text);
			conditionWriter.a((byte)150);
			conditionWriter.a((short)5);
			conditionWriter.a((byte)7);
			conditionWriter.a(1);
			string functionName = StringDecoder.Decode("ᓖᓊᓔᓎᒽᓘᓘᓕᓝᓒᓙ");
			conditionWriter.a((byte)150);
			conditionWriter.a((short)(functionName.Length + 1 + 1));
			conditionWriter.a((byte)0);
			this.WriteString(conditionWriter, functionName);
			conditionWriter.a((byte)61);
			conditionWriter.a((byte)23);
			conditionWriter.a((byte)0);
			writer.cle();
			if (!isLastCondition)
			{
				int conditionLength = (int)conditionWriter.a();
				conditionWriter.a().Seek(0, SeekOrigin.Begin);
				conditionWriter.a((short)conditionLength);
			}
			((MemoryStream)conditionWriter.a()).WriteTo(writer.a());
			conditionWriter.b();
			// The second condition ends the list, so its size field stays 0.
			isLastCondition = true;
			conditionWriter = new BitWriter();
			conditionWriter.a((short)0);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(false);
			conditionWriter.a(true);
			conditionWriter.a(false);
			conditionWriter.a(0, 7, false);
			conditionWriter.a(false);
			conditionWriter.a((byte)150);
			conditionWriter.a((short)5);
			conditionWriter.a((byte)7);
			conditionWriter.a(0);
			functionName = StringDecoder.Decode("ᓜᓝᓘᓙᒽᓘᓘᓕᓝᓒᓙ");
			conditionWriter.a((byte)150);
			conditionWriter.a((short)(functionName.Length + 1 + 1));
			conditionWriter.a((byte)0);
			this.WriteString(conditionWriter, functionName);
			conditionWriter.a((byte)61);
			conditionWriter.a((byte)23);
			conditionWriter.a((byte)0);
			writer.cle();
			if (!isLastCondition)
			{
				int conditionLength = (int)conditionWriter.a();
				conditionWriter.a().Seek(0, SeekOrigin.Begin);
				conditionWriter.a((short)conditionLength);
			}
			((MemoryStream)conditionWriter.a()).WriteTo(writer.a());
			conditionWriter.b();
		}

		/// <summary>
		/// Scales offset by currentFrame / totalFrames and negates it; a zero total counts as
		/// complete. Offset (40, 0) at frame 5 of 10 gives (-20, 0).
		/// </summary>
		private SizeF InterpolateOffset(SizeF offset, int totalFrames, int currentFrame)
		{
			float width = offset.Width;
			float height = offset.Height;
			double ratio = 1;
			if (totalFrames != 0)
			{
				ratio = (double)currentFrame / (double)totalFrames;
			}
			width = (float)(width * ratio);
			height = (float)(height * ratio);
			return new SizeF(-width, -height);
		}

		/// <summary>
		/// Moves linearly from startColor toward endColor on each channel: R 200 to 100 at frame 1
		/// of 4 gives 200 - 100 * 0.25 = 175. If Color.FromArgb rejects a component, the result
		/// stays Color.Empty, which WritePlaceObject treats as no colour transform.
		/// </summary>
		private Color InterpolateColor(Color startColor, Color endColor, int totalFrames, int currentFrame)
		{
			int red = startColor.R - endColor.R;
			int green = startColor.G - endColor.G;
			int blue = startColor.B - endColor.B;
			int alpha = startColor.A - endColor.A;
			double ratio = 1;
			if (totalFrames != 0)
			{
				ratio = (double)currentFrame / (double)totalFrames;
			}
			red = (int)(red * ratio);
			green = (int)(green * ratio);
			blue = (int)(blue * ratio);
			alpha = (int)(alpha * ratio);
			Color result = Color.Empty;
			try
			{
				result = Color.FromArgb(startColor.A - alpha, startColor.R - red, startColor.G - green, startColor.B - blue);
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Writes frames firstFrame through lastFrame inclusive, each ending in a ShowFrame tag. On
		/// each frame, every placement whose range b through c covers it is placed again with its
		/// matrix. Entries with d set also get a morph ratio; the others get an optional colour and
		/// offset.
		/// </summary>
		private void WriteFrames(int firstFrame, int lastFrame, int frameRate)
		{
			BitWriter writer = new BitWriter((Stream)this.swfStream);
			for (int frame = firstFrame; frame <= lastFrame; frame++)
			{
				foreach (ObjectPlacement placement in this.Placements)
				{
					// When bks is set and the range has already ended, the range moves to start
					// bkt seconds after this frame and keeps its length. With b 10, c 20, frame
					// 21, bkt 0.5 and 20 fps, this gives b 31 and c 41.
					if (placement.bks && placement.c < frame)
					{
						int duration = placement.c - placement.b;
						placement.b = frame + (int)(placement.bkt * frameRate);
						placement.c = placement.b + duration;
					}
					if (frame >= placement.b && frame <= placement.c)
					{
						System.Drawing.Drawing2D.Matrix matrix = placement.bkr;
						Color color = Color.Empty;
						// On the first frame of the range, the character at depth bkz is removed
						// first; a negative bkz skips this.
						if (frame == placement.b && placement.bkz >= 0)
						{
							this.WriteShortTagHeader(writer, RecordTagType.RemoveObject, 4);
							writer.a((short)placement.bkz);
							writer.a((short)placement.bkz);
						}
						bool isMove = true;
						// The first write of a placement adds a new character; later writes set
						// the move flag to modify the one already at that depth.
						if (placement.e == false)
						{
							isMove = false;
							placement.e = true;
						}
						int ratio = -1;
						if (placement.d)
						{
							ratio = 65535;
							if (placement.c > placement.b)
							{
								// Maps the frame's position in the range onto 0 to 65535: b 10, c
								// 20 and frame 15 give 32767. Out-of-range values and empty ranges
								// use 65535.
								ratio = (int)(65535d * (frame - placement.b) / (placement.c - placement.b));
								if (ratio < 0 || ratio > 65535)
								{
									ratio = 65535;
								}
							}
						}
						else
						{
							if (!placement.bku.IsEmpty || !placement.bkv.IsEmpty)
							{
								if (placement.bky)
								{
									color = this.InterpolateColor(placement.bku, placement.bkv, placement.c - placement.b, frame - placement.b);
								}
								else
								{
									color = placement.bku;
								}
							}
							// The offset is applied to a clone of bkr so the stored matrix stays
							// unchanged; the clone is disposed after writing.
							if (placement.bkw.Width != 0 || placement.bkw.Height != 0)
							{
								SizeF offset = SizeF.Empty;
								if (placement.bkx)
								{
									offset = this.InterpolateOffset(placement.bkw, placement.c - placement.b, frame - placement.b);
								}
								else
								{
									offset = new SizeF(-placement.bkw.Width, -placement.bkw.Height);
								}
								matrix = (System.Drawing.Drawing2D.Matrix)placement.bkr.Clone();
								matrix.Translate(offset.Width, offset.Height);
							}
						}
						this.WritePlaceObject(writer, placement.a, ratio, matrix, color, isMove);
						if ((matrix != placement.bkr) && (matrix != null))
						{
							matrix.Dispose();
						}
					}
				}
				this.WriteShortTagHeader(writer, RecordTagType.ShowFrame, 0);
			}
		}

		/// <summary>
		/// No ratio, no colour transform and no move flag.
		/// </summary>
		private void WritePlaceObject(BitWriter writer, int characterId, System.Drawing.Drawing2D.Matrix matrix)
		{
			this.WritePlaceObject(writer, characterId, -1, matrix);
		}

		private void WritePlaceObject(BitWriter writer, int characterId, int ratio, System.Drawing.Drawing2D.Matrix matrix)
		{
			this.WritePlaceObject(writer, characterId, ratio, matrix, Color.Empty, false);
		}

		/// <summary>
		/// Writes a PlaceObject2 with characterId as both depth and character. The length is 5
		/// (flags byte plus two shorts) plus the matrix bytes, 2 for a ratio and 6 for a colour
		/// transform. An identity matrix is a single zero byte, so an identity placement with a
		/// ratio has length 8. The whole tag must stay under 63 bytes to fit a short header.
		/// </summary>
		private void WritePlaceObject(BitWriter writer, int characterId, int ratio, System.Drawing.Drawing2D.Matrix matrix, Color colorTransform, bool isMove)
		{
			if (!this.PlaceObjectsEnabled)
			{
				return;
			}
			int colorTransformLength = 0;
			if (!colorTransform.IsEmpty)
			{
				colorTransformLength = 6;
			}
			int ratioLength = 0;
			if (ratio >= 0)
			{
				ratioLength = 2;
			}
			BitWriter matrixWriter = null;
			int matrixLength = 1;
			// Non-identity matrices are encoded into a side buffer first so their byte length is
			// known for the header.
			if (!this.IsIdentity(matrix))
			{
				matrixWriter = new BitWriter();
				this.WriteMatrix(matrixWriter, matrix);
				matrixLength = (int)matrixWriter.a();
			}
			this.WriteShortTagHeader(writer, RecordTagType.PlaceObject2, 5 + matrixLength + ratioLength + colorTransformLength);
			long tagStart = writer.a().Position;
			// Flags: three unused features off, then ratio, colour transform, matrix (always on),
			// character (always on) and move.
			writer.a(false);
			writer.a(false);
			writer.a(false);
			writer.a(ratio >= 0);
			writer.a(!colorTransform.IsEmpty);
			writer.a(true);
			writer.a(true);
			writer.a(isMove);
			writer.a((short)characterId);
			writer.a((short)characterId);
			if (matrixWriter == null)
			{
				writer.a((byte)0);
			}
			else
			{
				((MemoryStream)matrixWriter.a()).WriteTo(writer.a());
			}
			if (!colorTransform.IsEmpty)
			{
				// Colour transform with add terms only (the flags: add terms, no multiply terms),
				// 9 bits each: the channel values are added to the colour. This fits the 6 bytes
				// reserved above.
				writer.a(true);
				writer.a(false);
				writer.a(9, 4, false);
				writer.a(colorTransform.R, 9, false);
				writer.a(colorTransform.G, 9, false);
				writer.a(colorTransform.B, 9, false);
				writer.a(colorTransform.A, 9, false);
				writer.cle();
			}
			if (ratio >= 0)
			{
				writer.a((short)ratio);
			}
		}

		/// <summary>
		/// Saves the image as JPEG between fixed marker bytes (four before, two after) inside a
		/// DefineBitsJpeg2 tag whose length is patched afterwards.
		/// </summary>
		private void WriteJpegBitmap(Image image, int characterId)
		{
			BitWriter writer = new BitWriter();
			this.WriteLongTagHeader(writer, RecordTagType.DefineBitsJpeg2, 0);
			writer.a((short)characterId);
			writer.a((byte)0xff);
			writer.a((byte)0xd9);
			writer.a((byte)0xff);
			writer.a((byte)0xd8);
			image.Save(writer.a(), ImageFormat.Jpeg);
			writer.a((byte)0xff);
			writer.a((byte)0xd9);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.DefineBitsJpeg2, tagLength);
			writer.a().Seek(0, SeekOrigin.End);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
		}

		/// <summary>
		/// Writes a one-entry fill style array, or a zero count for None. Solid fills write RGBA
		/// and bitmap fills the bitmap id and matrix. Gradients write the matrix and stops: color
		/// at 0 and gradientEndColor at 255, or with threeStops color at 0, gradientEndColor at 128
		/// and color again at 255.
		/// </summary>
		private void WriteFillStyle(BitWriter writer, FillStyleType fillType, Color color, int bitmapId, System.Drawing.Drawing2D.Matrix bitmapMatrix, System.Drawing.Drawing2D.Matrix gradientMatrix, Color gradientEndColor, bool threeStops)
		{
			writer.a(((fillType == FillStyleType.None) ? (byte)0 : (byte)1));
			if (fillType != FillStyleType.None)
			{
				writer.a((byte)(int)fillType);
				if (fillType == FillStyleType.SolidFill)
				{
					writer.a(this.ToRgba(color));
					return;
				}
				switch (fillType)
				{
					case FillStyleType.ClippedBitmapFill:
					case FillStyleType.NonSmoothedClippedBitmap:
					case FillStyleType.RepeatingBitmapFill:
					case FillStyleType.NonSmoothedRepeatingBitmap:
					{
						writer.a((short)bitmapId);
						this.WriteMatrix(writer, bitmapMatrix);
						return;
					}
				}
				if (fillType == FillStyleType.LinearGradientFill || fillType == FillStyleType.RadialGradientFill)
				{
					this.WriteMatrix(writer, gradientMatrix);
					writer.a((byte)((threeStops ? 3 : 2)));
					writer.a((byte)0);
					writer.a(this.ToRgba(color));
					writer.a((byte)((threeStops ? 128 : 255)));
					writer.a(this.ToRgba(gradientEndColor));
					if (threeStops)
					{
						writer.a((byte)255);
						writer.a(this.ToRgba(color));
					}
				}
			}
		}

		/// <summary>
		/// A line style is written unless the width is 0 and the colour is empty; a width of 3
		/// becomes 60 twips. An empty colour with a non-zero width is still written, as RGBA 0.
		/// </summary>
		private void WriteLineStyle(BitWriter writer, int width, Color color)
		{
			bool hasLineStyle = (width == 0 && color.IsEmpty) ? false : true;
			writer.a((hasLineStyle ? (byte)1 : (byte)0));
			if (hasLineStyle)
			{
				writer.a((short)(width * 20));
				writer.a(this.ToRgba(color));
			}
		}

		/// <summary>
		/// Channel order R, G, B, A.
		/// </summary>
		private byte[] ToRgba(Color color)
		{
			byte[] bytes = new byte[4];
			bytes[0] = color.R;
			bytes[1] = color.G;
			bytes[2] = color.B;
			bytes[3] = color.A;
			return bytes;
		}

		/// <summary>
		/// Writes a rect record: a 5-bit field width, then Xmin, Xmax, Ymin and Ymax in floored
		/// twips. A 400 x 300 rect at the origin gives 8000 and 6000; GetBitCount(8000) is 14, plus
		/// one gives 15-bit fields. A NaN in any component turns the whole rect into an empty one.
		/// </summary>
		public void WriteRectRecord(BitWriter writer, RectangleF rect)
		{
			if (double.IsNaN(rect.X) || double.IsNaN(rect.Y) || double.IsNaN(rect.Width) || double.IsNaN(rect.Height))
			{
				rect = RectangleF.Empty;
			}
			int left = (int)Math.Floor((double)(rect.X * 20f));
			int top = (int)Math.Floor((double)(rect.Y * 20f));
			int right = (int)Math.Floor((double)(rect.Right * 20f));
			int bottom = (int)Math.Floor((double)(rect.Bottom * 20f));
			int bits = this.GetBitCount(left);
			bits = Math.Max(bits, this.GetBitCount(top));
			bits = Math.Max(bits, this.GetBitCount(right));
			bits = Math.Max(bits, this.GetBitCount(bottom));
			bits++;
			writer.a(bits, 5, false);
			writer.a(left, bits, true);
			writer.a(right, bits, true);
			writer.a(top, bits, true);
			writer.a(bottom, bits, true);
			writer.cle();
		}

		private void WriteShapeHeader(BitWriter writer, int shapeId, RectangleF bounds, FillStyleType fillType, Color fillColor, Color lineColor, int lineWidth)
		{
			// No bitmap and no gradient.
			this.WriteShapeHeader(writer, shapeId, bounds, fillType, fillColor, -1, null, null, Color.Empty, false, lineColor, lineWidth);
		}

		/// <summary>
		/// Opens a DefineShape3 with a zero length, which the caller patches. It then writes the
		/// id, the bounds, the fill and line style arrays, and the 4-bit fill and line index widths
		/// (0 or 1) that the following style-change records depend on.
		/// </summary>
		private void WriteShapeHeader(BitWriter writer, int shapeId, RectangleF bounds, FillStyleType fillType, Color fillColor, int bitmapId, System.Drawing.Drawing2D.Matrix bitmapMatrix, System.Drawing.Drawing2D.Matrix gradientMatrix, Color gradientEndColor, bool threeStops, Color lineColor, int lineWidth)
		{
			this.WriteLongTagHeader(writer, RecordTagType.DefineShape3, 0);
			writer.a((short)shapeId);
			this.WriteRectRecord(writer, bounds);
			this.WriteFillStyle(writer, fillType, fillColor, bitmapId, bitmapMatrix, gradientMatrix, gradientEndColor, threeStops);
			this.WriteLineStyle(writer, lineWidth, lineColor);
			writer.a(fillType == FillStyleType.None ? 0 : 1, 4, false);
			writer.a(lineWidth == 0 && lineColor.IsEmpty ? 0 : 1, 4, false);
		}

		/// <summary>
		/// Long form: the tag code shifted left six bits with all six length bits set (0x3f), then
		/// a four-byte length. DefineShape3 gives 0x20 &lt;&lt; 6 | 0x3f = 0x83f.
		/// </summary>
		private void WriteLongTagHeader(BitWriter writer, RecordTagType tag, int length)
		{
			writer.cle();
			int header = (int)tag;
			header <<= 6;
			header |= 0x3f;
			writer.a((short)header);
			writer.a(length);
		}

		/// <summary>
		/// The short form keeps the length in the low six bits, so it only holds 0 to 62; 63 would
		/// read as the long-form marker.
		/// </summary>
		private void WriteShortTagHeader(BitWriter writer, RecordTagType tag, int length)
		{
			writer.cle();
			int header = (int)tag;
			header <<= 6;
			header |= length;
			writer.a((short)header);
		}

		/// <summary>
		/// Each character is cut to its low byte and a zero terminator is appended, so only
		/// characters up to 255 survive intact.
		/// </summary>
		private void WriteString(BitWriter writer, string text)
		{
			char character;
			string value = text;
			for (int index = 0; index < value.Length; index++)
			{
				character = value[index];
				writer.a((byte)character);
			}
			writer.a((byte)0);
		}

		/// <summary>
		/// Returns one more than the number of significant bits of |value|: 0 gives 1, 1 gives 2
		/// and 200 gives 9. Callers add one more bit on top.
		/// </summary>
		private int GetBitCount(int value)
		{
			int bits = 1;
			int remaining = Math.Abs(value);
			while (remaining > 0)
			{
				remaining >>= 1;
				bits++;
			}
			return bits;
		}

		/// <summary>
		/// Compares all six elements exactly, so any rounding residue makes a matrix non-identity.
		/// </summary>
		private bool IsIdentity(System.Drawing.Drawing2D.Matrix matrix)
		{
			if (matrix.Elements[0] == 1 && matrix.Elements[1] == 0 && matrix.Elements[2] == 0 && matrix.Elements[3] == 1 && matrix.Elements[4] == 0 && matrix.Elements[5] == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Encodes a matrix record, with identity as one zero byte. Scale and rotate/skew values
		/// are 16.16 fixed point, written only when they differ from 1 and 0 respectively. A scale
		/// of 2 becomes 131072; GetBitCount gives 19, plus one makes 20-bit fields. Translation is
		/// in twips, with a zero-width field when both offsets are 0.
		/// </summary>
		private void WriteMatrix(BitWriter writer, System.Drawing.Drawing2D.Matrix matrix)
		{
			if (this.IsIdentity(matrix))
			{
				writer.a((byte)0);
				return;
			}
			if (matrix.Elements[0] != 1 || matrix.Elements[3] != 1)
			{
				writer.a(true);
				int scaleX = (int)(matrix.Elements[0] * 65536);
				int scaleY = (int)(matrix.Elements[3] * 65536);
				int scaleBits = Math.Max(this.GetBitCount(Math.Abs(scaleX)), this.GetBitCount(Math.Abs(scaleY)));
				scaleBits++;
				writer.a(scaleBits, 5, false);
				writer.a(scaleX, scaleBits, true);
				writer.a(scaleY, scaleBits, true);
			}
			else
			{
				writer.a(false);
			}
			if (matrix.Elements[1] != 0 || matrix.Elements[2] != 0)
			{
				writer.a(true);
				int rotate0 = (int)(matrix.Elements[1] * 65536);
				int rotate1 = (int)(matrix.Elements[2] * 65536);
				int rotateBits = Math.Max(this.GetBitCount(Math.Abs(rotate0)), this.GetBitCount(Math.Abs(rotate1)));
				rotateBits++;
				writer.a(rotateBits, 5, false);
				writer.a(rotate0, rotateBits, true);
				writer.a(rotate1, rotateBits, true);
			}
			else
			{
				writer.a(false);
			}
			if (matrix.OffsetX == 0 && matrix.OffsetY == 0)
			{
				writer.a(0, 5, false);
			}
			else
			{
				int translateBits = Math.Max(this.GetBitCount(Math.Abs((int)(matrix.OffsetX * 20))), this.GetBitCount(Math.Abs((int)(matrix.OffsetY * 20)))) + 1;
				writer.a(translateBits, 5, false);
				writer.a((int)(matrix.OffsetX * 20), translateBits, true);
				writer.a((int)(matrix.OffsetY * 20), translateBits, true);
			}
			writer.cle();
		}

		/// <summary>
		/// Writes a DefineMorphShape whose start and end edges come from the two paths, with
		/// optional morph fill and line styles. The format pairs start and end edges in order, so
		/// both paths need matching figure and point structure after flattening. The end-edges
		/// offset and the tag length start as zero and are patched last. No placement is written
		/// for the morph here.
		/// </summary>
		private void MorphPathCore(GraphicsPath startPath, GraphicsPath endPath, Color startLineColor, Color endLineColor, int startLineWidth, int endLineWidth, Color startFillColor, Color endFillColor, GradientType gradientType, Color startGradientColor, Color endGradientColor, Image image, bool tileImage, System.Drawing.Drawing2D.Matrix matrix)
		{
			BitWriter writer = new BitWriter();
			this.WriteLongTagHeader(writer, RecordTagType.MorphShape, 0);
			int shapeId = this.NextCharacterId++;
			writer.a((short)shapeId);
			RectangleF startBounds = startPath.GetBounds();
			// A path that has points but whose bounds come back all zero gets a zero-size rect at
			// its last point instead.
			if (startPath.PointCount > 0 && startBounds.X == 0 && startBounds.Y == 0 && startBounds.Width == 0 && startBounds.Height == 0)
			{
				PointF lastPoint = startPath.GetLastPoint();
				startBounds = new RectangleF(lastPoint.X, lastPoint.Y, 0, 0);
			}
			RectangleF endBounds = endPath.GetBounds();
			// Both bounds grow by endLineWidth on every side, so a width of 2 turns a 100 x 50 box
			// into 104 x 54.
			if (endLineWidth > 0)
			{
				startBounds.Inflate(endLineWidth, endLineWidth);
				endBounds.Inflate(endLineWidth, endLineWidth);
			}
			this.WriteRectRecord(writer, startBounds);
			this.WriteRectRecord(writer, endBounds);
			// Start of the four-byte end-edges offset field, patched once its value is known.
			int offsetPosition = (int)writer.a().Position;
			writer.a((int)0);
			bool hasFillStyle = this.WriteMorphFillStyle(writer, startBounds, endBounds, startFillColor, endFillColor, gradientType, startGradientColor, endGradientColor, image, tileImage);
			bool hasLineStyle = false;
			if (startLineColor.IsEmpty && endLineColor.IsEmpty)
			{
				writer.a((byte)0);
			}
			else
			{
				hasLineStyle = true;
				writer.a((byte)1);
				// Start and end widths in twips, then the start and end colours.
				writer.a((short)(startLineWidth * 20f));
				writer.a((short)(endLineWidth * 20));
				writer.a(this.ToRgba(startLineColor));
				writer.a(this.ToRgba(endLineColor));
			}
			this.WriteMorphEdges(writer, startPath, hasLineStyle, hasFillStyle);
			writer.cle();
			// Measured from just after the four-byte offset field to the start of the end edges.
			int endEdgesOffset = (int)(writer.a().Position - offsetPosition - 4);
			// End edges carry no style indices, only moves and edges.
			this.WriteMorphEdges(writer, endPath, false, false);
			writer.cle();
			int tagLength = (int)writer.a() - 6;
			writer.a().Seek(0, SeekOrigin.Begin);
			this.WriteLongTagHeader(writer, RecordTagType.MorphShape, tagLength);
			writer.a().Seek(offsetPosition, SeekOrigin.Begin);
			writer.a((int)endEdgesOffset);
			writer.a().Seek(0, SeekOrigin.End);
			((MemoryStream)writer.a()).WriteTo(this.swfStream);
			writer.b();
			// If the bounds change during the morph, the button is built on the final shape.
			// FillPath draws endPath, or the path PathGeometry.a returns for a two-point path, in
			// Transparent while deferButtons is set. This also defines and places a transparent
			// shape, and its button goes to deferredButtonStream. If the bounds stay the same, the
			// morph shape itself gets the button.
			if (this.PrimaryText.Length > 0 || this.SecondaryText.Length > 0)
			{
				int buttonShapeId = shapeId;
				if (startBounds.X != endBounds.X || startBounds.Y != endBounds.Y || startBounds.Width != endBounds.Width || startBounds.Height != endBounds.Height)
				{
					RectangleF finalBounds = endPath.GetBounds();
					// An end shape with positive area needs more than two points. Any other shape
					// without exactly two points gets no button.
					if (endPath.PointCount > 2 && finalBounds.Width > 0 && finalBounds.Height > 0)
					{
						this.deferButtons = true;
						this.FillPath(Color.Transparent, endPath, matrix);
						this.deferButtons = false;
					}
					else if (endPath.PointCount == 2)
					{
						// The pen width endLineWidth is passed to PathGeometry.a along with the
						// two points.
						Pen pen = new Pen(Color.Transparent, endLineWidth);
						try
						{
							this.deferButtons = true;
							PointF[] linePoints = endPath.PathPoints;
							GraphicsPath linePath = PathGeometry.a(pen, linePoints[0], linePoints[1]);
							try
							{
								this.FillPath(Color.Transparent, linePath, matrix);
							}
							finally
							{
								if (linePath != null)
									((IDisposable)linePath).Dispose();
							}
							this.deferButtons = false;
						}
						finally
						{
							if (pen != null)
								((IDisposable)pen).Dispose();
						}
					}
				}
				else
				{
					this.AddLinkButton(buttonShapeId, matrix);
				}
			}
		}

		/// <summary>
		/// Writes the morph fill style array and reports whether a fill was written. The fill is
		/// None unless there is an image, a gradient, or two non-empty solid colours; an image
		/// again takes precedence over a gradient.
		/// </summary>
		private bool WriteMorphFillStyle(BitWriter writer, RectangleF startBounds, RectangleF endBounds, Color startColor, Color endColor, GradientType gradientType, Color startGradientColor, Color endGradientColor, Image image, bool tileImage)
		{
			FillStyleType fillType = FillStyleType.None;
			int bitmapId = -1;
			System.Drawing.Drawing2D.Matrix startBitmapMatrix = null;
			System.Drawing.Drawing2D.Matrix endBitmapMatrix = null;
			if (image != null)
			{
				bitmapId = this.NextCharacterId++;
				this.WriteJpegBitmap(image, bitmapId);
				fillType = (tileImage ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill);
				startBitmapMatrix = new System.Drawing.Drawing2D.Matrix();
				endBitmapMatrix = new System.Drawing.Drawing2D.Matrix();
				if ((fillType == FillStyleType.ClippedBitmapFill) || (fillType == FillStyleType.NonSmoothedClippedBitmap))
				{
					// Both bitmap matrices use endBounds, so a clipped image keeps its final
					// placement for the whole morph.
					startBitmapMatrix.Translate(endBounds.X, endBounds.Y);
					startBitmapMatrix.Scale(20f * endBounds.Width / image.Width, 20f * endBounds.Height / image.Height);
					endBitmapMatrix.Translate(endBounds.X, endBounds.Y);
					endBitmapMatrix.Scale(20f * endBounds.Width / image.Width, 20f * endBounds.Height / image.Height);
				}
				else
				{
					startBitmapMatrix.Scale(20f, 20f);
					endBitmapMatrix.Scale(20f, 20f);
				}
			}
			System.Drawing.Drawing2D.Matrix startGradientMatrix = null;
			System.Drawing.Drawing2D.Matrix endGradientMatrix = null;
			bool threeStops = false;
			if ((image == null) && (gradientType != GradientType.None))
			{
				fillType = (gradientType == GradientType.Center ? FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill);
				startGradientMatrix = new System.Drawing.Drawing2D.Matrix();
				endGradientMatrix = new System.Drawing.Drawing2D.Matrix();
				startGradientMatrix.Translate(startBounds.X + startBounds.Width / 2f, startBounds.Y + startBounds.Height / 2f);
				endGradientMatrix.Translate(endBounds.X + endBounds.Width / 2f, endBounds.Y + endBounds.Height / 2f);
				startGradientMatrix.Scale(startBounds.Width * 20f / 32768f, startBounds.Height * 20f / 32768f);
				endGradientMatrix.Scale(endBounds.Width * 20f / 32768f, endBounds.Height * 20f / 32768f);
				float angle = 0f;
				if (gradientType == GradientType.DiagonalLeft)
				{
					angle = 45f;
				}
				else if (gradientType == GradientType.DiagonalRight)
				{
					angle = 135f;
				}
				else if (gradientType == GradientType.HorizontalCenter)
				{
					angle = 90f;
					threeStops = true;
				}
				else if (gradientType == GradientType.LeftRight)
				{
					angle = 0f;
				}
				else if (gradientType == GradientType.TopBottom)
				{
					angle = 90f;
				}
				else if (gradientType == GradientType.VerticalCenter)
				{
					angle = 0f;
					threeStops = true;
				}
				startGradientMatrix.Rotate(angle);
				endGradientMatrix.Rotate(angle);
			}
			if (image == null && gradientType == GradientType.None && !startColor.IsEmpty && !endColor.IsEmpty)
			{
				fillType = FillStyleType.SolidFill;
			}
			writer.a(((fillType == FillStyleType.None) ? (byte)0 : (byte)1));
			if (fillType != FillStyleType.None)
			{
				writer.a((byte)(int)fillType);
				if (fillType == FillStyleType.SolidFill)
				{
					writer.a(this.ToRgba(startColor));
					writer.a(this.ToRgba(endColor));
				}
				else if (fillType == FillStyleType.ClippedBitmapFill || fillType == FillStyleType.NonSmoothedClippedBitmap || fillType == FillStyleType.RepeatingBitmapFill || fillType == FillStyleType.NonSmoothedRepeatingBitmap)
				{
					writer.a((short)bitmapId);
					this.WriteMatrix(writer, startBitmapMatrix);
					this.WriteMatrix(writer, endBitmapMatrix);
				}
				else if (fillType == FillStyleType.LinearGradientFill || fillType == FillStyleType.RadialGradientFill)
				{
					// Each morph stop is a start ratio and colour, then an end ratio and colour.
					// startColor/endColor sit at 0, the gradient colours at 128 or 255, and with
					// threeStops startColor/endColor again at 255.
					this.WriteMatrix(writer, startGradientMatrix);
					this.WriteMatrix(writer, endGradientMatrix);
					writer.a((byte)((threeStops ? 3 : 2)));
					writer.a((byte)0);
					writer.a(this.ToRgba(startColor));
					writer.a((byte)0);
					writer.a(this.ToRgba(endColor));
					writer.a((byte)((threeStops ? 128 : 255)));
					writer.a(this.ToRgba(startGradientColor));
					writer.a((byte)((threeStops ? 128 : 255)));
					writer.a(this.ToRgba(endGradientColor));
					if (threeStops)
					{
						writer.a((byte)255);
						writer.a(this.ToRgba(startColor));
						writer.a((byte)255);
						writer.a(this.ToRgba(endColor));
					}
				}
			}
			if (startGradientMatrix != null)
			{
				startGradientMatrix.Dispose();
				endGradientMatrix.Dispose();
			}
			if (startBitmapMatrix != null)
			{
				startBitmapMatrix.Dispose();
				endBitmapMatrix.Dispose();
			}
			return fillType != FillStyleType.None;
		}

		/// <summary>
		/// Writes the 4-bit fill and line index widths, then the same flatten-and-trace walk as the
		/// shape methods, then the end record. An empty path yields only the widths and the end
		/// record. Flatten changes the caller's path.
		/// </summary>
		private void WriteMorphEdges(BitWriter writer, GraphicsPath path, bool hasLineStyle, bool hasFillStyle)
		{
			writer.a(hasFillStyle ? 1 : 0, 4, false);
			writer.a(hasLineStyle ? 1 : 0, 4, false);
			if (path.PointCount > 0)
			{
				path.Flatten();
				int pointIndex = 0;
				Point previous = Point.Empty;
				Point current = Point.Empty;
				Point figureStart = Point.Empty;
				PointF[] points = path.PathPoints;
				byte[] types = path.PathTypes;
				bool startFigure = true;
				foreach (PointF point in points)
				{
					current = new Point((int)(point.X * 20), (int)(point.Y * 20));
					if (startFigure)
					{
						this.WriteStyleChange(writer, hasFillStyle, hasLineStyle, current.X, current.Y);
						figureStart = new Point(current.X, current.Y);
						startFigure = false;
					}
					else
					{
						this.WriteLineTo(writer, current.X - previous.X, current.Y - previous.Y);
						if ((pointIndex < (points.Length - 1)) && (types[pointIndex + 1] == 0))
						{
							if ((types[pointIndex] & 128) == 128)
							{
								this.WriteLineTo(writer, figureStart.X - current.X, figureStart.Y - current.Y);
							}
							startFigure = true;
						}
					}
					previous = current;
					pointIndex++;
				}
				if ((types[types.Length - 1] & 128) == 128)
				{
					this.WriteLineTo(writer, figureStart.X - previous.X, figureStart.Y - previous.Y);
				}
			}
			this.WriteEndShapeRecord(writer);
		}

		/// <summary>
		/// Outline-only morph, with no fill, gradient or image.
		/// </summary>
		internal void MorphPath(GraphicsPath startPath, GraphicsPath endPath, Color startLineColor, Color endLineColor, int startLineWidth, int endLineWidth, System.Drawing.Drawing2D.Matrix matrix)
		{
			this.MorphPathCore(startPath, endPath, startLineColor, endLineColor, startLineWidth, endLineWidth, Color.Empty, Color.Empty, GradientType.None, Color.Empty, Color.Empty, null, false, matrix);
		}

		/// <summary>
		/// Fill-only morph: line colours are empty and widths 0, so no line style is written.
		/// </summary>
		internal void MorphPathWithFill(GraphicsPath startPath, GraphicsPath endPath, Color startColor, Color endColor, GradientType gradientType, Color startGradientColor, Color endGradientColor, Image image, bool tileImage, System.Drawing.Drawing2D.Matrix matrix)
		{
			this.MorphPathCore(startPath, endPath, Color.Empty, Color.Empty, 0, 0, startColor, endColor, gradientType, startGradientColor, endGradientColor, image, tileImage, matrix);
		}
	}
}
