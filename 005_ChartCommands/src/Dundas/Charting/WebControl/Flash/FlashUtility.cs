using System;
using System.Drawing; 
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Resources;
using System.Reflection;
using Dundas.Charting.WebControl.Utilities;

namespace Dundas.Charting.WebControl.Flash
{
    /// <summary>
    /// FlashUtility class writes chart drawing into SWF (Flash) data.
    /// </summary>
    internal class FlashUtility
    {
        /// <summary>
        /// Record type codes
        /// </summary>
        private enum RecordTagType
        {
            EndTag          = 0,
            DefineShape3    = 32,
            DefineButton2   = 34,
            PlaceObject2    = 26,
            MorphShape      = 46,
            ShowFrame	    = 1,
            RemoveObject	= 5,
            DefineBitsJpeg2 = 21,
            DoAction        = 12,
            SetBackColor    = 9
        }

        /// <summary>
        /// Fill style types
        /// </summary>
        private enum FillStyleType
        {
            SolidFill = 0,
            LinearGradientFill = 16,
            RadialGradientFill = 18,
            RepeatingBitmapFill = 64,
            ClippedBitmapFill = 65,
            NonSmoothedRepeatingBitmap = 66,
            NonSmoothedClippedBitmap = 67,
            None = 255
        }

        #region Private members

        private System.IO.Stream flashBinaryStream;
        private System.IO.MemoryStream flashOutputStream;
        private System.IO.MemoryStream actionsOutputStream;
        private System.IO.MemoryStream movingCharactersActionsOutputStream;

        // Attributes of the currently processing shape
        internal int currentShapeID = 1;

        // Controls whether to show tooltip by writing an action
        private bool tooltipScript = false;
        private byte[] tooltipScriptData = null;

        internal string selectionUrl = String.Empty;
        internal string selectionTooltip = String.Empty;
        internal bool autoPlaceCharcters = true;

        internal ArrayList animatedCharacters = null;

        // Indicates that a moving character is currently processed. Its button
        // actions are written after the animation frames.
        bool movingCharacter = false;

        #endregion

        #region Private default class members

        /// <summary>
        /// This class doesn't have default constructor. Avoid its usage.
        /// </summary>
        private FlashUtility()
        {
        }

        /// <summary>
        /// FlashUtility class constructor
        /// </summary>
        /// <param name="fs">Output stream.</param>
        public FlashUtility(Stream fs)
        {
            // get the writing stream
            if(fs as FileStream != null)
            {
                // if the file output (OutputFlash call) - stream to memory first 
                flashOutputStream = new System.IO.MemoryStream();
                // and copy all data to file at end 
                flashBinaryStream = fs;
            }
            else if(fs as MemoryStream != null )
            {
                // if is a memory that stream to memory  (CustomDisplay call)
                flashOutputStream = (System.IO.MemoryStream)fs;
            }
        }

        #endregion

        #region Moves to 'hide'

        #region Open/Close flash file

        /// <summary>
        /// Opens SWF file.
        /// </summary>
        /// <param name="pictureSize">Picture size.</param>
        public void Open(Size pictureSize)
        {
			// Every new file starts without tooltips, so the version stays 4 unless a button adds
			// one.
			tooltipScript = false;

            // Button records are buffered apart and written after all shape definitions in
            // CloseFile, so every button refers to characters that are already defined.
            this.actionsOutputStream = new System.IO.MemoryStream();
            // Buttons for moving characters are written after the first batch of animation frames,
            // not with the other buttons.
            this.movingCharactersActionsOutputStream = new System.IO.MemoryStream();
            this.animatedCharacters = new System.Collections.ArrayList();

			// The constructor only sets flashOutputStream for a FileStream or a MemoryStream; with
			// any other stream it is null and writing here fails.
			BitWriter bw = new BitWriter( flashOutputStream );

            // Write SWF header
            bw.WriteByte((byte)'F');            // signature byte 1 - uncompressed
            bw.WriteByte((byte)'W');            // signature byte 2
            bw.WriteByte((byte)'S');            // signature byte 3
            // The version and the length below are placeholders that CloseFile overwrites after
            // seeking back.
            bw.WriteByte((byte)4);              // SWF version
            bw.WriteSI32(0);                    // file length - will be written at the end
            
            // Write frame size
            WriteRectangle(bw, new RectangleF( new PointF( 0,0 ),pictureSize));

			// Write frame rate - will be written at the end
			bw.WriteSI16(0);

			// Write frame count - will be written at the end
			bw.WriteSI16(0);

            // Write set background command 
            WriteShortRecordHeader( bw, RecordTagType.SetBackColor, 3 ); // length is 3 bytes
            // The background is written as white, one byte each for R, G and B.
            bw.WriteByte( Byte.MaxValue );
            bw.WriteByte( Byte.MaxValue );
            bw.WriteByte( Byte.MaxValue );
        }

		/// <summary>
		/// Writes end of the SWF and final data.
		/// </summary>
		/// <param name="pictureSize">Picture size;</param>
		/// <param name="framesPerSecond">Frames per second.</param>
		/// <param name="framesNumber">Number of frames.</param>
		/// <param name="nonRepeatedFramesNumber">Number of frames that are not repeated.</param>
		/// <param name="repeatAnimation">Indicates whether animation is repeated.</param>
		/// <param name="repeatDelay">Delay before animation is repeated.</param>
		public void CloseFile( 
			Size pictureSize,
			int framesPerSecond, 
			int framesNumber,
			int nonRepeatedFramesNumber,
			bool repeatAnimation,
			double repeatDelay)
		{
            actionsOutputStream.WriteTo(flashOutputStream);
            WriteActionScriptData();
            
            // Write animation frames
			this.WriteAnimationFrames(0, nonRepeatedFramesNumber, framesPerSecond);

            // Write character actions for moving characters
            movingCharactersActionsOutputStream.WriteTo(flashOutputStream);

			// Frames after nonRepeatedFramesNumber form the part that loops; with none, only the
			// repeat delay or a stop action follows.
			bool writeGotoCommand = ( framesNumber > nonRepeatedFramesNumber );

			// Align repeated part of the animation
			if( repeatAnimation )
			{
				if( writeGotoCommand )
				{

					// Copy repeated frames frame delay
					int repeatFramesNumber = framesNumber - nonRepeatedFramesNumber;
					// The repeated block is copied whole until it covers at least the repeat
					// delay. For example, 10 repeated frames at 12 fps with a 2 s delay grow to 30
					// frames, because 24 frames are needed and only whole blocks are added.
					while( framesNumber - nonRepeatedFramesNumber < repeatDelay * framesPerSecond )
					{
						framesNumber += repeatFramesNumber;
					}
				}				
			}

            // Write animation frames
			BitWriter bw = new BitWriter( flashOutputStream );
			if( writeGotoCommand )
			{
				this.WriteAnimationFrames(nonRepeatedFramesNumber, framesNumber, framesPerSecond);

				// Goto to frame if animation is not repeated
				int gotoFrameIndex = (int)(nonRepeatedFramesNumber) + 1;
				if ( repeatAnimation )
				{
					gotoFrameIndex = 0;
				}

				// The DoAction body is 6 bytes: action code 129 (1), its 2-byte length, the 2-byte
				// frame index and the terminating 0.
				this.WriteShortRecordHeader( bw, RecordTagType.DoAction, 6 );
				// Action for the frame
				bw.WriteByte( 129 );
				bw.WriteSI16( 2 ); // record length
				bw.WriteSI16( (short)gotoFrameIndex );
				bw.WriteByte( 0 ); // record end

				// A second DoAction with action 6 follows the goto, so playback continues after
				// the jump.
				this.WriteShortRecordHeader( bw, RecordTagType.DoAction, 2 );
				bw.WriteByte( (byte)6 );
				bw.WriteByte( 0 );
			}
			else if ( repeatAnimation )
			{
                // If there are no any animation frames we need add frames/stop actions.
                // These settings cause looping animation at the set (delay) interval.
                for (int i = 0; i < repeatDelay * framesPerSecond; i++)
                {
                    // Empty frames give the loop its delay: repeatDelay * framesPerSecond frames,
                    // for example 3 frames for 0.25 s at 12 fps.
                    WriteShortRecordHeader(bw, RecordTagType.ShowFrame, 0);
                }


				this.WriteShortRecordHeader( bw, RecordTagType.DoAction, 6 );
				// Action for the frame
				bw.WriteByte( 129 );
				bw.WriteSI16( 2 ); // record length
				bw.WriteSI16( (short)0 );
				bw.WriteByte( 0 ); // record end

				this.WriteShortRecordHeader( bw, RecordTagType.DoAction, 2 );
				bw.WriteByte( (byte)6 );
				bw.WriteByte( 0 );
			}
			else
			{
				// Stop at last frame
				this.WriteShortRecordHeader( bw, RecordTagType.DoAction, 2 );
				// Action 7 halts playback on the last frame when there is no repeat.
				bw.WriteByte( (byte)7 );
				bw.WriteByte( 0 );
			}

			// Write end tag
			this.WriteShortRecordHeader( bw, RecordTagType.ShowFrame, 0 );
			this.WriteShortRecordHeader( bw, RecordTagType.EndTag, 0 );
			// Write version and total file length
			flashOutputStream.Seek(3, System.IO.SeekOrigin.Begin);
			// Version 6 is written only when a tooltip was used, which also switches in the
			// tooltip action script.
			bw.WriteByte( (byte)(this.tooltipScript ? 6 : 4));
			// The file length counts the whole buffered movie, header included, which is why the
			// output is first collected in memory.
			bw.WriteSI32( (int)flashOutputStream.Length );
			// Write frame size
			WriteRectangle(bw, new RectangleF( new PointF( 0,0 ),pictureSize));

			// Write frame rate
			bw.WriteSI16((short)(framesPerSecond * 256));

			// Write frame count
			bw.WriteSI16((short)(framesNumber + 1));

            // Write data from helper steam into file
            if (flashBinaryStream != null)
            {
                // Only file output is copied out and closed here; a caller's memory stream is left
                // open, and it already holds the data.
                flashOutputStream.WriteTo(flashBinaryStream);
                flashBinaryStream.Close();
                flashOutputStream.Close();
            }
            actionsOutputStream.Close();
            movingCharactersActionsOutputStream.Close();
		}
		#endregion

		#region DrawLine
	    /// <summary>
	    /// Draws line
	    /// </summary>
	    /// <param name="color">Line color</param>
	    /// <param name="width">Line width</param>
	    /// <param name="firstPoint">First line point</param>
	    /// <param name="secondPoint">Second line point</param>
	    /// <param name="transformMatrix">This matrix allow transform vector into file coordinates</param>
	    internal void DrawLine(System.Drawing.Color color, int width, PointF firstPoint, PointF secondPoint, System.Drawing.Drawing2D.Matrix transformMatrix)
        {
            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            BitWriter bw = new BitWriter();
            RectangleF borderRect = RectangleF.Empty;
            borderRect.X = Math.Min(firstPoint.X, secondPoint.X);
            borderRect.Y = Math.Min(firstPoint.Y, secondPoint.Y);
            borderRect.Width = Math.Max(firstPoint.X, secondPoint.X) - borderRect.X;
            borderRect.Height = Math.Max(firstPoint.Y, secondPoint.Y) - borderRect.Y;

            // Define shape (usual, without linear fill/path, requires no edge)
            WriteDefineShape3(bw, shapeID, borderRect, FillStyleType.None, Color.Empty, color, width);
            
            // Style change record (changes usual edge point and line width)
            WriteStyleChangeRecord(bw, false, true, (int)(firstPoint.X * 20f), (int) (firstPoint.Y * 20f));
            // Straight edge record (draws line)
            WriteStraightEdgeRecord(bw, (int)((secondPoint.X - firstPoint.X) * 20f), (int)((secondPoint.Y - firstPoint.Y) * 20f));

            // End shape
            WriteEndShapeRecord(bw);

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            // Rewinding overwrites the placeholder header in place; the header size does not
            // change, so the body bytes stay where they are.
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineShape3, length);

            // Write data from helper steam into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            // Place the shape
            WritePlaceObject2(bw, shapeID, transformMatrix);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);
            bw.Close();

            // Process selection
            ProcessSelection(shapeID, transformMatrix);
        }
	    #endregion

		#region DrawRectangle
	    internal void DrawRectangle(System.Drawing.Color color, int penWidth, RectangleF rect, Matrix transformMatrix)
        {
            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            BitWriter bw = new BitWriter();

            // Define shape (usual, without linear fill/path, requires no edge)
            WriteDefineShape3(bw, shapeID, rect, FillStyleType.None, Color.Empty, color, penWidth);

            // Style change record (changes usual edge point and line width
            WriteStyleChangeRecord(bw, false, true, (int)(rect.X * 20f), (int) (rect.Y * 20f));
            // Straight edge record (draws lines)
            WriteStraightEdgeRecord(bw, (int)(rect.Width * 20f), 0);
            WriteStraightEdgeRecord(bw, 0, (int)(rect.Height * 20f));
            WriteStraightEdgeRecord(bw, (int)(-1f * rect.Width * 20f), 0);
            WriteStraightEdgeRecord(bw, 0, (int)(-1f * rect.Height * 20f));

            // End shape
            WriteEndShapeRecord(bw);

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineShape3, length);

            // Write data from helper stream into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            // Place the shape
            WritePlaceObject2(bw, shapeID, transformMatrix);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);

            bw.Close();

            // Process selection
            ProcessSelection(shapeID, transformMatrix);
        }
	    #endregion

		#region FillPath
	    internal void FillPath(Color color, GraphicsPath path, Matrix transformMatrix)
        {
            this.FillPath(color, path, GradientType.None, Color.Empty, null, false, transformMatrix);
        }

	    internal void FillPath(Color color, GraphicsPath path, GradientType gradientType, Color gradientSecondColor, Image image, bool imageTiled, Matrix transformMatrix)
        {
            if(path.PointCount == 0)
                return;

            RectangleF boundingRect = path.GetBounds();

            FillStyleType fillStyle = FillStyleType.SolidFill;
            int imageID = -1;
            Matrix imageTransf = null;

            if(image != null)
            {
                // Increase current shape ID and get new one
                imageID = this.currentShapeID++;

                this.WriteDefineBitsJpeg2(image, imageID);

                fillStyle = imageTiled ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill;

                imageTransf = new Matrix();
                if(fillStyle == FillStyleType.ClippedBitmapFill ||
                    fillStyle == FillStyleType.NonSmoothedClippedBitmap)
                {
                    imageTransf.Translate(boundingRect.X, boundingRect.Y);
                    // A clipped image is stretched to the shape bounds; the factor 20 turns image
                    // pixels into twips.
                    imageTransf.Scale(20f * boundingRect.Width / image.Width, 20f * boundingRect.Height / image.Height);
                }
                else
                {
                    // A tiled image keeps its own pixel size, moved only into twips.
                    imageTransf.Scale(20f, 20f);
                }
            }


            // Create and setup gradient transform matrix if image isn't specified
            Matrix gradientMatrix = null;
            bool linearCenteredGradient = false;
            if( image == null && gradientType != GradientType.None )
            {
                // Setup fill style
                fillStyle = (gradientType == GradientType.Center) ? 
                    FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill;

                // Create gradient matrix
                gradientMatrix = new Matrix();
                // The gradient square is 32768 twips wide and centred on the origin, so it is
                // scaled to fit the bounds and moved to their centre.
                gradientMatrix.Translate(
                    boundingRect.X + boundingRect.Width / 2f,
                    boundingRect.Y + boundingRect.Height / 2f );

                gradientMatrix.Scale( 
                    boundingRect.Width * 20f / 32768f,
                    boundingRect.Height * 20f / 32768f);

                float gradientAngle = 0f;
                if(gradientType == GradientType.DiagonalLeft)
                {
                    gradientAngle = 45f;
                }
                else if(gradientType == GradientType.DiagonalRight)
                {
                    gradientAngle = 135f;
                }
                else if(gradientType == GradientType.HorizontalCenter)
                {
                    gradientAngle = 90f;
                    linearCenteredGradient = true;
                }
                else if(gradientType == GradientType.LeftRight)
                {
                    gradientAngle = 0f;
                }
                else if(gradientType == GradientType.TopBottom)
                {
                    gradientAngle = 90f;
                }
                else if(gradientType == GradientType.VerticalCenter)
                {
                    gradientAngle = 0f;
                    linearCenteredGradient = true;
                }
                gradientMatrix.Rotate(gradientAngle);
            }
            BitWriter bw = new BitWriter();

            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            // First shape should start from (0,0)
            WriteDefineShape3(bw, shapeID, boundingRect, fillStyle, color, imageID, imageTransf, gradientMatrix, gradientSecondColor, linearCenteredGradient, Color.Empty, 0);

            // Flatten the path (looses Bezier curves)
            path.Flatten();

            // Travers the path points
            int pathIndex = 0;
            Point points = Point.Empty;
            Point currentPoint = Point.Empty;
            Point startPathPoint = Point.Empty;
            PointF[] pathPoints = path.PathPoints;
            byte[] pathTypes = path.PathTypes;
            // Edges are deltas from the last point, so each subpath must open with an absolute
            // move.
            bool moveToPoint = true; // Indicates that next point is first point in the closed segment
            foreach(PointF pointF in pathPoints)
            {
                // Points with NaN are skipped; the previous point stays the start of the next
                // edge.
                if(Single.IsNaN( pointF.X ) || 
                    Single.IsNaN( pointF.Y ))
                    continue;
                
                // Update point coordinates
                currentPoint = new Point(
                    (int)(pointF.X * 20f),
                    (int)(pointF.Y * 20f));

                if(moveToPoint)
                {
                    // First point in the segment - create new style
                    WriteStyleChangeRecord(bw, true, false, currentPoint.X, currentPoint.Y);
                    startPathPoint = new Point(currentPoint.X, currentPoint.Y);
                    moveToPoint = false;
                }
                else
                {
                    // Write stright edge record 
                    WriteStraightEdgeRecord(bw, (currentPoint.X - points.X), (currentPoint.Y - points.Y));

                    // Check if path has been closed - draw edge from last point to first one
                    if( pathIndex < pathPoints.Length - 1 && pathTypes[pathIndex+1] == 0)
                    {
                        if((pathTypes[pathIndex] & 0x80) == 0x80)
                        {
                            // Path has been closed - draw line to start path point
                            WriteStraightEdgeRecord(bw, (startPathPoint.X - currentPoint.X), (startPathPoint.Y - currentPoint.Y));
                        }
                        moveToPoint = true;
                    }
                }
                points = currentPoint;
                ++pathIndex;
            }
            // Check path end point type
            if((pathTypes[pathPoints.Length-1] & 0x80) == 0x80)
            {
                // Path has been closed - draw line to start path point
                WriteStraightEdgeRecord(bw, (startPathPoint.X - points.X), (startPathPoint.Y - points.Y));
            }

            // End shape
            WriteEndShapeRecord(bw);

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineShape3, length);

            // Write data from helper stream into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            // Place the shape
            WritePlaceObject2(bw, shapeID, transformMatrix);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);

            bw.Close();

            // Process selection
            ProcessSelection(shapeID, transformMatrix);
            
            // Remove transform matrix objects
            if(imageTransf != null)
                imageTransf.Dispose();
            if(gradientMatrix != null)
                gradientMatrix.Dispose();
        }
        #endregion

		#region DrawPath
	    internal void DrawPath(Color color, int penWidth, GraphicsPath path, Matrix transformMatrix)
        {
            if(path.PointCount == 0)
                return;

            RectangleF boundingRect = path.GetBounds();

            BitWriter bw = new BitWriter();

            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            // First shape should start from (0,0)
            WriteDefineShape3(bw, shapeID, boundingRect, FillStyleType.None, Color.Empty, color, penWidth);

            // Flatten the path (looses Bezier curves)
            path.Flatten();

            // Travers the path points
            int pathIndex = 0;
            Point points = Point.Empty;
            Point currentPoint = Point.Empty;
            Point startPathPoint = Point.Empty;
            PointF[] pathPoints = path.PathPoints;
            byte[] pathTypes = path.PathTypes;
            bool moveToPoint = true; // Indicates that next point is first point in the closed segment
            foreach(PointF pointF in pathPoints)
            {
                // Update point coordinates
                currentPoint = new Point(
                    (int)(pointF.X * 20f),
                    (int)(pointF.Y * 20f));

                if(moveToPoint)
                {
                    // First point in the segment - create new style
                    WriteStyleChangeRecord(bw, false, true, currentPoint.X, currentPoint.Y);
                    startPathPoint = new Point(currentPoint.X, currentPoint.Y);
                    moveToPoint = false;
                }
                else
                {
                    // Write stright edge record 
                    WriteStraightEdgeRecord(bw, (currentPoint.X - points.X), (currentPoint.Y - points.Y));

                    // Check if path has been closed - draw edge from last point to first one
                    if( pathIndex < pathPoints.Length - 1 && pathTypes[pathIndex+1] == 0)
                    {
                        if((pathTypes[pathIndex] & 0x80) == 0x80)
                        {
                            // Path has been closed - draw line to start path point
                            WriteStraightEdgeRecord(bw, (startPathPoint.X - currentPoint.X), (startPathPoint.Y - currentPoint.Y));
                        }
                        moveToPoint = true;
                    }
                }
                points = currentPoint;
                ++pathIndex;
            }
            // Check path end point type
            if((pathTypes[pathPoints.Length-1] & 0x80) == 0x80)
            {
                // Path has been closed - draw line to start path point
                WriteStraightEdgeRecord(bw, (startPathPoint.X - points.X), (startPathPoint.Y - points.Y));
            }

            // End shape
            WriteEndShapeRecord(bw);

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineShape3, length);

            // Write data from helper stream into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            // Place the shape
            WritePlaceObject2(bw, shapeID, transformMatrix);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);

            bw.Close();

            // Process selection
            ProcessSelection(shapeID, transformMatrix);
        }
        #endregion

		#region FillRectangle
	    internal void FillRectangle(
			System.Drawing.Color color, 
			System.Drawing.RectangleF rect, 
			GradientType gradientType, 
			System.Drawing.Color gradientSecondColor, 
			System.Drawing.Image image, 
			bool imageTiled, 
			System.Drawing.Drawing2D.Matrix transformMatrix )
        {
            FillStyleType fillStyle = FillStyleType.SolidFill;
            int imageID = -1;
            Matrix imageTransf = null;

            if(image != null)
            {
                // Increase current shape id and get new one
                imageID = this.currentShapeID++;

                this.WriteDefineBitsJpeg2(image, imageID);

                fillStyle = imageTiled ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill;

                imageTransf = new Matrix();
                if(fillStyle == FillStyleType.ClippedBitmapFill ||
                    fillStyle == FillStyleType.NonSmoothedClippedBitmap)
                {
                    imageTransf.Translate(rect.X, rect.Y);
                    imageTransf.Scale(20f * rect.Width / image.Width, 20f * rect.Height / image.Height);
                }
                else
                {
                    imageTransf.Scale(20f, 20f);
                }
            }

            // Create and setup gradient transform matrix if image isn't specified
            Matrix gradientMatrix = null;
            bool linearCenteredGradient = false;
            if( image == null && gradientType != GradientType.None )
            {
                // Setup fill style
                fillStyle = (gradientType == GradientType.Center) ? 
                    FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill;

                // Create gradient matrix
                gradientMatrix = new Matrix();
                gradientMatrix.Translate(
                    rect.X + rect.Width / 2f,
					rect.Y + rect.Height / 2f );

                gradientMatrix.Scale( 
                    rect.Width * 20f / 32768f,
                    rect.Height * 20f / 32768f);

                float gradientAngle = 0f;
                if(gradientType == GradientType.DiagonalLeft)
                {
                    gradientAngle = 45f;
                }
                else if(gradientType == GradientType.DiagonalRight)
                {
                    gradientAngle = 135f;
                }
                else if(gradientType == GradientType.HorizontalCenter)
                {
                    gradientAngle = 90f;
                    linearCenteredGradient = true;
                }
                else if(gradientType == GradientType.LeftRight)
                {
                    gradientAngle = 0f;
                }
                else if(gradientType == GradientType.TopBottom)
                {
                    gradientAngle = 90f;
                }
                else if(gradientType == GradientType.VerticalCenter)
                {
                    gradientAngle = 0f;
                    linearCenteredGradient = true;
                }
                gradientMatrix.Rotate(gradientAngle);
            }
            BitWriter bw = new BitWriter();

            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            // First shape should start from (0,0)
            WriteDefineShape3(bw, shapeID, rect, fillStyle, color, imageID, imageTransf, gradientMatrix, gradientSecondColor, linearCenteredGradient, Color.Empty, 0);

            // Style change record (changes active style to line fill #1)
            WriteStyleChangeRecord(bw, true, false, (int)(rect.X * 20f), (int)(rect.Y * 20f));

            // Straight edge record (rectangle)
            WriteStraightEdgeRecord(bw, (int)(rect.Width * 20f), 0);
            WriteStraightEdgeRecord(bw, 0, (int)(rect.Height * 20f));
            WriteStraightEdgeRecord(bw, (int)(-1f * rect.Width * 20f), 0);
            WriteStraightEdgeRecord(bw, 0, (int)(-1f * rect.Height * 20f));

            // End shape
            WriteEndShapeRecord(bw);

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineShape3, length);

            // Write data from helper stream into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            // Place the shape
            WritePlaceObject2(bw, shapeID, transformMatrix);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);

            bw.Close();

            // Process selection
            ProcessSelection(shapeID, transformMatrix);
            
            // Remove transform matrix objects
            if(imageTransf != null)
                imageTransf.Dispose();
            if(gradientMatrix != null)
                gradientMatrix.Dispose();
        }
        #endregion

        #region Private methods
        
        /// <summary>
        /// Writes shape end record
        /// </summary>
        /// <param name="bitWriter">BitWriter object to write into.</param>
        private void WriteEndShapeRecord(BitWriter bitWriter)
        {
            // Record body
            bitWriter.WriteBitValue(0, 1, false); // Edge flag
            bitWriter.WriteBitValue(0, 5, false); // 5 bits - 0
        }

        /// <summary>
        /// Gets end shape record size
        /// </summary>
        /// <returns>Resord size in bytes.</returns>
        private int GetEndShapeRecordSize()
        {
            return 6;
        }

        /// <summary>
        /// Writes style change shape record.
        /// </summary>
        /// <param name="bitWriter">BitWriter object to write into.</param>
        /// <param name="setFillStyle">Indicates whether there is new fill style</param>
        /// <param name="setLineStyle">Indicates whether there is new line style</param>
        /// <param name="moveToX">New edge record X-position</param>
        /// <param name="moveToY">New edge record Y-position</param>
        private void WriteStyleChangeRecord(BitWriter bitWriter, bool setFillStyle, bool setLineStyle, int moveToX, int moveToY)
        {
            // Get bits number required to store larger value
            int bitCount = Math.Max(
                GetBitsSize(Math.Abs(moveToX)), 
                GetBitsSize(Math.Abs(moveToY)) 
                ) + 1;  // +1 represents sign 

            // Record header
            bitWriter.WriteBitValue(0, 1, false); // Edge flag
            bitWriter.WriteBitValue(0, 1, false); // New style flag
            bitWriter.WriteBitValue(setLineStyle ? 1 : 0, 1, false); // line style
            // Fill style 1 is set while the fill style 0 flag is cleared, so fills go on the right
            // side of each edge.
            bitWriter.WriteBitValue(0, 1, false); // fill style 1
            bitWriter.WriteBitValue(setFillStyle ? 1 : 0, 1, false); // fill style 0
            bitWriter.WriteBitValue(1, 1, false); // Move to flag
            bitWriter.WriteBitValue(bitCount, 5, false); // 5 bits - move state bits number
            bitWriter.WriteBitValue(moveToX, bitCount, true);
            bitWriter.WriteBitValue(moveToY, bitCount, true);
            if(setFillStyle)
                bitWriter.WriteBitValue(1, 1, false); // fill style 1
            if(setLineStyle)
                bitWriter.WriteBitValue(1, 1, false); // line style
        }

        /// <summary>
        /// Writes stright edge record
        /// </summary>
        /// <param name="bitWriter">BitWriter object to write into.</param>
        /// <param name="deltaX">X-position delta.</param>
        /// <param name="deltaY">Y-position delta.</param>
        private void WriteStraightEdgeRecord(BitWriter bitWriter, int deltaX, int deltaY)
        {
            // Get bits number required to store larger value
            int bitCount = Math.Max(
                GetBitsSize(Math.Abs(deltaX)), 
                GetBitsSize(Math.Abs(deltaY)) 
                );
            
            // compensate for the sign 
            bitCount++;
                        
            // Record header
            bitWriter.WriteBitValue(1, 1, false); // edge record
            // The edge bit count is stored minus 2 in 4 bits, so it ranges from 2 to 17; deltas
            // above 65535 twips do not fit.
            bitWriter.WriteBitValue(1, 1, false); // straight edge
            bitWriter.WriteBitValue(bitCount - 2, 4, false); 

            // General line - x and y specified
			bitWriter.WriteBitValue(1, 1, false);					   
            
            bitWriter.WriteBitValue(deltaX, bitCount, true);
            bitWriter.WriteBitValue(deltaY, bitCount, true);
        }
        #endregion

        #region Actions
        /// <summary>
        /// Writes action script
        /// </summary>
        private void WriteActionScriptData()
        {
            if(this.tooltipScript)
            {
                if(this.tooltipScriptData == null)
                {
                    ResourceManager temp = null;
                    // The script is loaded once and cached, and only when a tooltip was actually
                    // used.
                    temp = new ResourceManager("Dundas.Charting.WebControl.SourceCode.Flash.TooltipScript", System.Reflection.Assembly.GetExecutingAssembly() );
                    this.tooltipScriptData = (byte[])temp.GetObject( "TooltTipScript" );
                }

                this.flashOutputStream.Write(this.tooltipScriptData, 0, this.tooltipScriptData.Length );
            }
        }

        /// <summary>
        /// Adds selection for the current shape.
        /// </summary>
        /// <param name="characterID">New character ID.</param>
        /// <param name="characterMatrix">Character transform matrix.</param>
        private void ProcessSelection(int characterID, Matrix characterMatrix)
        {
            // Create button if this shape can generate event or tooltip
            if(this.selectionUrl.Length > 0 || this.selectionTooltip.Length > 0)
            {
                WriteDefineButton2( characterID, this.selectionUrl, this.selectionTooltip, characterMatrix );
            }
        }

        /// <summary>
        /// Writes define button record 
        /// </summary>
        /// <param name="characterID">New character ID->button replaces character</param>
        /// <param name="url">URL to go to if user clicks mouse over button area.</param>
        /// <param name="tooltip">Tooltip text</param>
        /// <param name="characterMatrix">Character transform matrix.</param>
        internal void WriteDefineButton2( int characterID, string url, string tooltip, Matrix characterMatrix )
        {
            // The record is buffered on its own because its length and the size of its character
            // record are only known after the actions are written.
            BitWriter bw = new BitWriter();

            WriteLongRecordHeader( bw, RecordTagType.DefineButton2, 0 );

            // Increase current shape ID
            int buttonID = this.currentShapeID;
            // The button takes a fresh ID of its own; the shape it wraps keeps characterID.
            ++this.currentShapeID;
            bw.WriteSI16( (short)buttonID );

            // Define menu,no track as menu, no action must be in the action block
            bw.WriteBitValue( 0, 7, false );
            bw.WriteBit( false );

            // Remember position to write-back the CharacterEmbed size
            long characterEmbedPosition = bw.BaseStream.Position;
            bw.WriteSI16( 0 );

            bw.WriteBitValue( 0, 4, false );
            // bit 0: hitTest
            // bit 1: down
            // bit 2: over
            // bit 3: up

            bw.WriteBit( true );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );

            // Write characterID
            bw.WriteSI16( (short)characterID );
            
            // Write place depth
            bw.WriteSI16( (short)characterID );
            
            // Write character position/transform
            WriteMatrix( bw, characterMatrix );

            // end of the record
            bw.WriteByte( 0 );
            bw.WriteByte( 0 );

            // Calculate CharacterEmbed size, and write it back:
            long characterEmbedSize = bw.BaseStream.Position - characterEmbedPosition;
                     
            // Write actions
            // We will cycle to write the URL, and another cycle if there is any tooltip
         
            if ( url.Length > 0 )
            {
                // When there is no tooltip the URL action is the last condition and keeps a zero
                // offset.
                this.WriteButtonCondGetUrlAction( bw, url, ( tooltip.Length == 0 ) ? true : false );
            }

            if ( tooltip.Length > 0 )
            {
                // indicate that there is toolTip ( so the toolTip java script can be
                // change the from detault tooltip script )
                this.tooltipScript = true;
                this.WriteButtonCondShowTooltip( bw, tooltip );
            }

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineButton2, length);

            // Seek back to write the CharacterEmbed size
            bw.BaseStream.Seek(characterEmbedPosition, SeekOrigin.Begin);

            // Write the CharacterEmbed size
            bw.WriteSI16( (short)characterEmbedSize );

            // Seek back to end
            bw.BaseStream.Seek(0, SeekOrigin.End);

            // Place the button
            Matrix buttonMatrix = new Matrix();
            this.WritePlaceObject2( bw, buttonID, buttonMatrix );
            buttonMatrix.Dispose();

            // Write data from helper steam into file
            ((MemoryStream)bw.BaseStream).WriteTo( 
                ( this.movingCharacter ? movingCharactersActionsOutputStream : actionsOutputStream) );

            bw.Close();
        }

        /// <summary>
        /// Writes button action, if this button is pressed it will cause flash to goto "URL".
        /// </summary>
        /// <param name="bitWriter">Writer that uses to write.</param>
        /// <param name="url">Url to load when button is pressed.</param>
        /// <param name="last">Indicates whether this is last action.</param>
        private void WriteButtonCondGetUrlAction(BitWriter bitWriter, string url, bool last)
        {
            BitWriter bw = new BitWriter();
            
            // write header
            bw.WriteSI16( 0 );

            // write conditions
            
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            // This condition bit triggers the URL on release inside the button.
            bw.WriteBit( true );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );

            bw.WriteBitValue( 0, 7, false );
            bw.WriteBit( false );


            bw.WriteByte( 131 );
            // The length covers the URL, its terminator and the empty target string's terminator.
            bw.WriteSI16( (short)(url.Length + 2) );
            this.WriteString( bw, url );
            this.WriteString( bw, String.Empty );
            
            // end of the action
            bw.WriteByte( 0 );

            bitWriter.Flush();

            // Get full record length and write it into the header of the record
            if ( !last )
            {
                // A condition that is not last stores its own size as the offset to the next one;
                // the last keeps 0.
                int length = (int)bw.BytesWritten;
                bw.BaseStream.Seek(0, SeekOrigin.Begin);
			    bw.WriteSI16( (short)length );
            }

            // Write data from helper steam into file
            ((MemoryStream)bw.BaseStream).WriteTo( bitWriter.BaseStream );
            
            bw.Close();
        }

        /// <summary>
        /// Writes button action, if this button is pressed it will cause toolTip change.
        /// </summary>
        /// <param name="bitWriter">Writer that uses to write.</param>
        /// <param name="tooltip">Text to show in tooltip.</param>
        private void WriteButtonCondShowTooltip(BitWriter bitWriter, string tooltip)
        {
            bool last = false;

            BitWriter bw = new BitWriter();

            // write header
            bw.WriteSI16( 0 );

            // write condtion
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            // This condition fires when the pointer enters the button; it calls makeTooltip with
            // the text and 1.
            bw.WriteBit( true );

            bw.WriteBitValue( 0, 7, false );
            bw.WriteBit( false );

            // set up variables
            bw.WriteByte( 150 );
            bw.WriteSI16( (short)(tooltip.Length + 1 + 1) ); // 2 constants in the block one short one byte
            bw.WriteByte( 0 );
            this.WriteString( bw, tooltip );

            // push variables to the stack
            bw.WriteByte( 150 );
            bw.WriteSI16( (short)(5) ); 
            bw.WriteByte( 7 );
            bw.WriteSI32( 1 );

            // call function
            string makeTooltip = "makeTooltip";
            bw.WriteByte( 150 );
            bw.WriteSI16( (short)(makeTooltip.Length + 1 + 1) );
            bw.WriteByte( 0 );
            this.WriteString( bw, makeTooltip );
            // Action 61 calls the named function with the pushed arguments, and action 23 pops its
            // return value.
            bw.WriteByte( 61 );
            bw.WriteByte( 23 );

            // end of the action
            bw.WriteByte( 0 );

            bitWriter.Flush();

            // Get full record length and write it into the header of the record
            if ( !last )
            {
                int length = (int)bw.BytesWritten;
                bw.BaseStream.Seek(0, SeekOrigin.Begin);
			    bw.WriteSI16( (short)length );
            }

            // Write data from helper steam into file
            ((MemoryStream)bw.BaseStream).WriteTo( bitWriter.BaseStream );
            
            bw.Close();

            // finally write the tooltip display off script (last script)
            last = true;
            bw = new BitWriter();

            // write header
            bw.WriteSI16( 0 );
            
            // write condtion
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            bw.WriteBit( false );
            // This condition fires when the pointer leaves and calls stopTooltip, closing the
            // condition list.
            bw.WriteBit( true );
            bw.WriteBit( false );

            bw.WriteBitValue( 0, 7, false );
            bw.WriteBit( false );
            
            // push variables to the stack
            bw.WriteByte( 150 );
            bw.WriteSI16( (short)(5) ); 
            bw.WriteByte( 7 );
            bw.WriteSI32( 0 );
            
            // call function
            makeTooltip = "stopTooltip";
            bw.WriteByte( 150 );
            bw.WriteSI16( (short)(makeTooltip.Length + 1 + 1) );
            bw.WriteByte( 0 );
            this.WriteString( bw, makeTooltip );
            bw.WriteByte( 61 );
            bw.WriteByte( 23 );

            // end of the action
            bw.WriteByte( 0 );

            bitWriter.Flush();

            // Get full record length and write it into the header of the record
            if ( !last )
            {
                int length = (int)bw.BytesWritten;
                bw.BaseStream.Seek(0, SeekOrigin.Begin);
			    bw.WriteSI16( (short)length );
            }

            // Write data from helper steam into file
            ((MemoryStream)bw.BaseStream).WriteTo( bitWriter.BaseStream );
            
            bw.Close();
        }
        #endregion

        #region Animations (Character moves/fades)

        /// <summary>
        /// Gets additional translation according to frames number.
        /// </summary>
        /// <param name="endOffset">Offset in the end.</param>
        /// <param name="frameDuration">Frames number.</param>
        /// <param name="currentFrameIndex">Current frame index.</param>
        /// <returns>Offset according to current frame.</returns>
        private SizeF GetAdditionalTranslation(SizeF endOffset, int frameDuration, int currentFrameIndex)
        {
            float offsetX = endOffset.Width;
            float offsetY = endOffset.Height;

            double frameDelta = 1;
            if(frameDuration != 0)
            {
                // This is the fraction of the effect that is done; with zero duration it is 1, so
                // the full offset applies at once.
                frameDelta = (double)currentFrameIndex / (double)frameDuration;
            }

            offsetX = (float)(offsetX * frameDelta);
            offsetY = (float)(offsetY * frameDelta);

            // The offset is negated, so the character begins displaced and reaches its own place
            // at the end frame.
            return new SizeF(-offsetX, -offsetY);
        }

        /// <summary>
        /// Gets color transparent action according to current frame index.
        /// </summary>
        /// <param name="startColor">Start transparency color.</param>
        /// <param name="endColor">End transparency color.</param>
        /// <param name="frameDuration">Frames number.</param>
        /// <param name="currentFrameIndex">Current frame index.</param>
        /// <returns>Additional color transparency according to frame index.</returns>
        private Color GetTransformationColor(Color startColor, Color endColor, int frameDuration, int currentFrameIndex)
        {
            // Get channels difference value
            int aDelta = startColor.R - endColor.R;
            int rDelta = startColor.G - endColor.G;
            int gDelta = startColor.B - endColor.B;
            int bDelta = startColor.A - endColor.A;

            // Get current frame delta
            double frameDelta = 1;
            if(frameDuration != 0)
            {
                frameDelta = (double)currentFrameIndex / (double)frameDuration;
            }

            // Update values according to current frame index
            aDelta = (int)(aDelta * frameDelta);
            rDelta = (int)(rDelta * frameDelta);
            gDelta = (int)(gDelta * frameDelta);
            bDelta = (int)(bDelta * frameDelta);

            // Check that we have 0,0,0,0 color additional transformation 
            Color result = Color.Empty;
            try
            {
                // A channel outside 0–255 makes FromArgb throw; it is caught, and the result stays
                // Color.Empty, which means no color transform.
                result = Color.FromArgb(
                    startColor.A - bDelta,
                    startColor.R - aDelta,
                    startColor.G - rDelta,
                    startColor.B - gDelta );
            }
            catch
            {
            }
               
            return result;
        }

        /// <summary>
        /// Writes frames that contains all animations.
        /// </summary>
        /// <param name="startFrameNumber">Frame to start.</param>
        /// <param name="endFrameNumber">Frame to end.</param>
        /// <param name="framesPerSecond">Frames per second.</param>
        private void WriteAnimationFrames(int startFrameNumber, int endFrameNumber, int framesPerSecond)
        {
            BitWriter bitWriter = new BitWriter( this.flashOutputStream );
            // endFrameNumber is included, so a range 0..N writes N+1 frames.
            for(int currentFrameNumber = startFrameNumber; currentFrameNumber <= endFrameNumber; ++currentFrameNumber)
            {

                foreach(AnimatedCharacter animatedCharacter in this.animatedCharacters)
                {

					// Adjust effect if it is repeated
					if( animatedCharacter.Repeat && animatedCharacter.EndFrame < currentFrameNumber )
					{
						int animationDuration = animatedCharacter.EndFrame - animatedCharacter.StartFrame;
						animatedCharacter.StartFrame = 
							currentFrameNumber + (int)(animatedCharacter.RepeatDelay * framesPerSecond );
						animatedCharacter.EndFrame = animatedCharacter.StartFrame + animationDuration;
					}

                    // Check if current frame interval contains current frame index
                    if(animatedCharacter.StartFrame <= currentFrameNumber && 
                       animatedCharacter.EndFrame >= currentFrameNumber)
                    {

                        Matrix characterTransform = animatedCharacter.TransformMatrix;

                        // Check start transparency
                        Color addColorTransform = Color.Empty;
                        // A removal only happens on the first frame of the effect, so the old
                        // character disappears exactly once.
                        if(animatedCharacter.StartFrame ==  currentFrameNumber &&
                            animatedCharacter.RemoveCharcterById >= 0)
                        {
                            // Remove old character if needed
                            WriteShortRecordHeader(bitWriter, RecordTagType.RemoveObject, 4);
                            // RemoveObject takes the character ID and then the depth; the two are
                            // equal because depth equals ID.
                            bitWriter.WriteSI16( (short)animatedCharacter.RemoveCharcterById );
                            bitWriter.WriteSI16( (short)animatedCharacter.RemoveCharcterById );
                        }

                        bool movingOnly = true;
                        if( !animatedCharacter.IsPlaced )
                        {
                            // First place
                            movingOnly = false;
                            animatedCharacter.IsPlaced = true;
                        }

                        int morphFactor = -1;

                        if(animatedCharacter.IsMorphingCharacter)
                        {
                            // Creating morph effect
                            morphFactor = UInt16.MaxValue;
                            if(animatedCharacter.EndFrame > animatedCharacter.StartFrame)
                            {
                                // The morph ratio grows linearly from 0 to 65535 over the effect's
                                // frames. Values outside that range, which cannot occur inside the
                                // frame window, fall back to 65535.
                                morphFactor = (int)((double)(UInt16.MaxValue) * (currentFrameNumber - animatedCharacter.StartFrame) /
                                    (animatedCharacter.EndFrame - animatedCharacter.StartFrame));
                                if(morphFactor < 0 || morphFactor > UInt16.MaxValue)
                                    morphFactor = UInt16.MaxValue;
                            }
                        }
                        else
                        {
                            // Creating fade and offset effect
                            // Fade effect
                            if(!animatedCharacter.StartColor.IsEmpty ||
                                !animatedCharacter.EndColor.IsEmpty)
                            {
                                // Calculate transition color 
                                if(animatedCharacter.ScaleColor)
                                {
                                    addColorTransform = this.GetTransformationColor(
                                        animatedCharacter.StartColor,
                                        animatedCharacter.EndColor,
                                        animatedCharacter.EndFrame - animatedCharacter.StartFrame,
                                        currentFrameNumber - animatedCharacter.StartFrame);
                                }
                                else
                                {
                                    addColorTransform = animatedCharacter.StartColor;
                                }
                            }
                            // Offset effect
                            if(animatedCharacter.EndOffset.Width != 0f || 
                               animatedCharacter.EndOffset.Height != 0f)
                            {
                                // Calculate translation to add to character matrix
                                SizeF translation = SizeF.Empty;
                                if(animatedCharacter.ScaleOffset)
                                {
                                    translation = GetAdditionalTranslation( animatedCharacter.EndOffset,
                                        animatedCharacter.EndFrame - animatedCharacter.StartFrame,
                                        currentFrameNumber - animatedCharacter.StartFrame);
                                }
                                else
                                {
                                    translation = new SizeF(-animatedCharacter.EndOffset.Width, -animatedCharacter.EndOffset.Height);
                                }

                                // The clone keeps the stored matrix unchanged between frames; only
                                // the clone gets the offset and is disposed below.
                                characterTransform = (Matrix)animatedCharacter.TransformMatrix.Clone();
                                characterTransform.Translate( translation.Width, translation.Height );
                            }
                        }

                        // Place character with animation
                        WritePlaceObject2( bitWriter, 
                            animatedCharacter.CharacterID,
                            morphFactor,
                            characterTransform, 
                            addColorTransform,
                            movingOnly
                            );
                        // Remove character transform if characeter already placed
                        if( characterTransform != animatedCharacter.TransformMatrix )
                            characterTransform.Dispose();
                    }
                }

                // End frame
                WriteShortRecordHeader( bitWriter, RecordTagType.ShowFrame, 0 );
            }
        }

        /// <summary>
        /// Writes place object record with transform matrix.
        /// </summary>
        /// <param name="bitWriter">Bit writer to write into.</param>
        /// <param name="shapeID">Place object ID.</param>
        /// <param name="transformMatrix">Object transform matrix.</param>
        private void WritePlaceObject2(BitWriter bitWriter, int shapeID, Matrix transformMatrix)
        {
            WritePlaceObject2(bitWriter, shapeID, -1, transformMatrix);
        }

        /// <summary>
        /// Writes place object record with transform matrix.
        /// </summary>
        /// <param name="bitWriter">Bit writer to write into.</param>
        /// <param name="shapeID">Place object ID.</param>
        /// <param name="ratio">Object morphing ratio.</param>
        /// <param name="transformMatrix">Object transform matrix.</param>
        private void WritePlaceObject2(BitWriter bitWriter, int shapeID, int ratio, Matrix transformMatrix)
        {
            WritePlaceObject2( bitWriter, shapeID, ratio, transformMatrix, Color.Empty, false);
        }

        /// <summary>
        /// Writes place object record with transform matrix.
        /// </summary>
        /// <param name="bitWriter">Bit writer to write into.</param>
        /// <param name="shapeID">Place object ID.</param>
        /// <param name="ratio">Object morphing ratio.</param>
        /// <param name="transformMatrix">Object transform matrix.</param>
        /// <param name="colorAddTransform">Adds color transform to an existing matrix.</param>
        /// <param name="moveCharacter">Indicates whether move character.</param>
        private void WritePlaceObject2(
            BitWriter bitWriter,
            int shapeID, 
            int ratio, 
            Matrix transformMatrix, 
            Color colorAddTransform, 
            bool moveCharacter)
        {
    		// Don't write commands with default autoPlace value
			if(!this.autoPlaceCharcters)
				return;

            // Color transform size in bytes
            int addColorTransformBytesSize = 0;
            // A color transform is written as six bytes: 2 flag bits, 4 bits for the bit count,
            // and 4 x 9 = 36 value bits, which is 42 bits padded to 6 bytes.
            if(!colorAddTransform.IsEmpty)
            {
                // 42 bits
                addColorTransformBytesSize = 6;
            }

            // First 1 bit flag and 16 bit SI
            int ratioBytesSize = 0;
            // A negative ratio means "not morphing", and then no ratio field is written.
            if(ratio >= 0)
            {
                ratioBytesSize = 2;
            }

            // Write data into matrix separated
            int matrixBytesSize = 1;
            // The matrix is written to its own buffer first because its size goes into the short
            // header, which must come before it.
            BitWriter matrixBitWriter = null;
            if(!this.IsEmptyMatrix(transformMatrix))
            {
                matrixBitWriter = new BitWriter();
                WriteMatrix(matrixBitWriter, transformMatrix);
                // Even with the extra bytes below, the body has to stay under 63 bytes to fit the
                // short header.
                matrixBytesSize = (int)matrixBitWriter.BytesWritten;
            }

            // Write tag header, 5 bytes for flags, depth and character ID
            WriteShortRecordHeader(bitWriter, RecordTagType.PlaceObject2,
                5 + matrixBytesSize + ratioBytesSize + addColorTransformBytesSize);

            bitWriter.WriteBit(false); // sprite not used 
            bitWriter.WriteBit(false); // this is a place (add), not a modify (replace)

            bitWriter.WriteBit(false); // no character clip depth

            // Has ratio field
            bitWriter.WriteBit( ratio >= 0); // this is a morphing shape

            // Has color add color transform
            bitWriter.WriteBit( !colorAddTransform.IsEmpty ); // additional color transform

            // Always add matrix and character id
            bitWriter.WriteBit(true); // character ID
            bitWriter.WriteBit(true); // matrix

            // On later frames the move flag is set, so the character already at this depth is
            // changed rather than added again.
            bitWriter.WriteBit(moveCharacter); // move character if it was placed
            
            // The first 16-bit value is the depth; it equals the character ID, so each character
            // gets its own depth.
            bitWriter.WriteSI16( (short)shapeID );
            // Write character ID
            bitWriter.WriteSI16( (short)shapeID );

            if(matrixBitWriter == null)
            {
                bitWriter.WriteByte(0); // write empty matrix
            }
            else
            {
                ((MemoryStream)matrixBitWriter.BaseStream).WriteTo(bitWriter.BaseStream);
            }

            // add color transform if needed
            if(!colorAddTransform.IsEmpty)
            {
                bitWriter.WriteBit(true);
                bitWriter.WriteBit(false);

                // 9 bits per channel, so the value 255 fits along with its sign bit.
                bitWriter.WriteBitValue(9, 4, false);

                bitWriter.WriteBitValue(colorAddTransform.R, 9, false);
                bitWriter.WriteBitValue(colorAddTransform.G, 9, false);
                bitWriter.WriteBitValue(colorAddTransform.B, 9, false);
                bitWriter.WriteBitValue(colorAddTransform.A, 9, false);

                bitWriter.Flush();
            }


            // Add morphing ratio if is morphing character
            if(ratio >= 0)
            {
                bitWriter.WriteSI16( (short)ratio );
            }
        }
        #endregion

        #endregion
        #region Moves based on AS
		#region DefinBitsJpeg
	    private void WriteDefineBitsJpeg2(Image image, int imageID)
        {
            BitWriter bw = new BitWriter();

            WriteLongRecordHeader( bw, RecordTagType.DefineBitsJpeg2, 0 );

            // Set image definition
            bw.WriteSI16( (short)imageID );

            // JPEG encoding data
            bw.WriteByte( 0xFF );
            bw.WriteByte( 0xD9 );
            bw.WriteByte( 0xFF );
            bw.WriteByte( 0xD8 );

            // Write JPEG image data
            image.Save(bw.BaseStream, ImageFormat.Jpeg);

            // JPEG encoding data
            bw.WriteByte( 0xFF );
            bw.WriteByte( 0xD9 );

            bw.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)bw.BytesWritten - 6;
            bw.BaseStream.Seek(0, SeekOrigin.Begin);
            WriteLongRecordHeader(bw, RecordTagType.DefineBitsJpeg2, length);
            
            // Write data from helper steam into file
            bw.BaseStream.Seek(0, SeekOrigin.End);
            ((MemoryStream)bw.BaseStream).WriteTo(flashOutputStream);
                
            bw.Close();
        }
        #endregion

		#region DefineShape3
	    // draws can be made as filled, outlined or hybrid
        // filled shapes support solid color fill or bitmap fill
        private void WriteFillStyleArray(BitWriter bitWriter, FillStyleType type, Color color, int imageID, Matrix imageTransf, Matrix gradientMatrix, Color gradientSecondColor, bool linearCenteredGradient)
        {
            // At most one fill style is written; a count of 0 means the shape has no fill.
            bitWriter.WriteByte( type == FillStyleType.None ? (byte)0 : (byte)1 );
            if(type != FillStyleType.None)
            {
                bitWriter.WriteByte( (byte)type );
                if( type == FillStyleType.SolidFill )
                {
                    // Write fill color
                    bitWriter.WriteBytes( GetColorBytes(color) );
                }
                else if(
                    type == FillStyleType.ClippedBitmapFill ||
                    type == FillStyleType.NonSmoothedClippedBitmap ||
                    type == FillStyleType.RepeatingBitmapFill ||
                    type == FillStyleType.NonSmoothedRepeatingBitmap )
                {
                    bitWriter.WriteSI16( (short)imageID );
                    WriteMatrix( bitWriter, imageTransf ); //transform
                }
                else if( type == FillStyleType.LinearGradientFill ||
                    type == FillStyleType.RadialGradientFill)
                {
                    WriteMatrix( bitWriter, gradientMatrix ); //transform
                    // 3 selects reflect spread so a two-stop gradient can be mirrored around the
                    // centre; 2 is the plain case.
                    bitWriter.WriteByte( (byte)(linearCenteredGradient ? 3 : 2) ); // Spread mode and gradient interpolation
                    bitWriter.WriteByte( 0 ); // Number of gradients
                    
                    // Gradiend color at point 0 and .5
                    bitWriter.WriteBytes( GetColorBytes(color) );
                    // A centered gradient puts the second color at the midpoint and the first
                    // color again at the end, giving first–second–first across the shape.
                    bitWriter.WriteByte( (byte)(linearCenteredGradient ? 128 : 255) );
                    bitWriter.WriteBytes( GetColorBytes(gradientSecondColor) );

                    // Gradiend color at point .5 and 1
                    if(linearCenteredGradient)
                    {
                        bitWriter.WriteByte( 255 );
                        bitWriter.WriteBytes( GetColorBytes(color) );
                    }
                }
            }
        }
        
        private void WriteLineStyleArray(BitWriter bitWriter, int lineWidth, Color color)
        {
            // A line style is written unless both the width is 0 and the color is empty.
            bool lineStyle = (lineWidth == 0 && color.IsEmpty) ? false : true;
            bitWriter.WriteByte( lineStyle ? (byte)1 : (byte)0 );
            if(lineStyle)
            {
                // Widths are in twips, 20 per pixel.
                bitWriter.WriteSI16( (short)(lineWidth * 20) ); // line width
                bitWriter.WriteBytes( GetColorBytes(color) ); // color

            }
        }
        
        private byte[] GetColorBytes(Color color)
        {
            byte[] colorBytes = new byte[4];
            colorBytes[0] = color.R;
            colorBytes[1] = color.G;
            colorBytes[2] = color.B;
            colorBytes[3] = color.A;

            return colorBytes;
        }
        
        /// <summary>
        /// Coordinates are in twips (20 per pixel). A rectangle with any NaN field is written as
        /// empty so that a NaN never reaches the bit writer.
        /// </summary>
        public void WriteRectangle(BitWriter bitWriter, RectangleF rect)
        {
            if( Single.IsNaN( rect.X ) || 
                Single.IsNaN( rect.Y ) ||
                Single.IsNaN( rect.Width ) ||
                Single.IsNaN( rect.Height ) )
            {
                // Create empty rectangle
                rect = RectangleF.Empty;
            }

            // Make sure that TWIPS are measured in whole numbers, because fractinal
            // values cause a appearance of space between components.
			int x = (int)Math.Floor( rect.X * 20f );
            int y = (int)Math.Floor( rect.Y * 20f );
            int right = (int)Math.Floor( rect.Right * 20f );
            int bottom = (int)Math.Floor( rect.Bottom * 20f );

			// We need to calculate the number of bits that are needed to hold each value
			// To do this, we need to find maximum of the four values and then 
			// make sure that we are allocating a sufficient number of bits per value
			// when actually writing the data
			int bitCount = GetBitsSize(x);
			bitCount = Math.Max(bitCount, GetBitsSize(y));
			bitCount = Math.Max(bitCount, GetBitsSize(right));
			bitCount = Math.Max(bitCount, GetBitsSize(bottom));
			// One sign bit is added on top of the largest magnitude; the 5-bit count field limits
			// this to 31 bits.
			bitCount++;
			
			// Write bits number per value
			bitWriter.WriteBitValue(bitCount, 5, false);

			// Write values
			bitWriter.WriteBitValue(x, bitCount, true);
			// The field order is Xmin, Xmax, Ymin, Ymax, not X, Y, width, height.
			bitWriter.WriteBitValue(right, bitCount, true);
			bitWriter.WriteBitValue(y, bitCount, true);
			bitWriter.WriteBitValue(bottom, bitCount, true); 

			// write any left unwritten bits
			bitWriter.Flush();
        }

        private void WriteDefineShape3(BitWriter bitWriter, int shapeID, RectangleF rect, FillStyleType fillStyle, Color fillColor, Color lineColor, int lineWidth)
        {
            WriteDefineShape3(bitWriter, shapeID, rect, fillStyle, fillColor, -1, null, null, Color.Empty, false, lineColor, lineWidth);
        }

        private void WriteDefineShape3(BitWriter bitWriter, int shapeID, RectangleF rect, FillStyleType fillStyle, Color fillColor,
            int imageID, Matrix imageTransf, Matrix gradientMatrix, Color gradientSecondColor, bool linearCenteredGradient, Color lineColor, int lineWidth)
        {
            WriteLongRecordHeader( bitWriter, RecordTagType.DefineShape3, 0 );

            // Write shape ID
            bitWriter.WriteSI16( (short)shapeID );

            // Write bounding rectangle
            WriteRectangle( bitWriter, rect );

            // write fill styles (only one fill)
            WriteFillStyleArray( bitWriter, fillStyle, fillColor, imageID, imageTransf, gradientMatrix, gradientSecondColor, linearCenteredGradient );

            // Write line styles (only one line style)
            WriteLineStyleArray( bitWriter, lineWidth, lineColor );
            
            // Write shape definition
            //  
            // 4 bits => set max to 1 for fill, 1 for line
            // 4 (naught) bits => no lineFill or line styles
            bitWriter.WriteBitValue(fillStyle == FillStyleType.None ? 0 : 1, 4, false);						    // maximum fill style is set to 1 
            bitWriter.WriteBitValue(lineWidth == 0 && lineColor.IsEmpty ? 0 : 1, 4, false);						// has one line style
        }
        #endregion

		#region Private helpers
	    /// <summary>
	    /// Writes record header
	    /// </summary>
	    /// <param name="bitWriter">Bit writer to write into.</param>
	    /// <param name="tagType">Record type</param>
	    /// <param name="length">Record length</param>
	    private void WriteLongRecordHeader(BitWriter bitWriter, RecordTagType tagType, int length)
        {
            //realign to next byte
            bitWriter.Flush();

            // write the record tagtype as the first six bits
            int tagTypeAndLength = (int)tagType;
            // The tag code sits in the upper 10 bits, and 0x3F in the low 6 bits marks that a
            // 32-bit length follows.
            tagTypeAndLength <<= 6;

            // Record length is always stored in the separate 32 bits field
            tagTypeAndLength |= 0x3F;

            // write the tag and record length
            bitWriter.WriteSI16( (short)tagTypeAndLength );
            bitWriter.WriteSI32( length );
        }

        /// <summary>
        /// Short record header: tag code in the upper 10 bits and the body length in the low 6 bits
        /// of a single 16-bit field.
        /// </summary>
        private void WriteShortRecordHeader(BitWriter bitWriter, RecordTagType tagType, int length)
        {
            //realign to next byte
            bitWriter.Flush();	
            
            // write the record tagtype as the first six bits
			int tagTypeAndLength = (int)tagType;
			tagTypeAndLength <<= 6;
			// A short header can only hold a length below 63; larger bodies need
			// WriteLongRecordHeader.
			tagTypeAndLength |= length;
			
			bitWriter.WriteSI16( (short)tagTypeAndLength );
        }

        private void WriteString(BitWriter bitWriter, string str)
        {
            // Write characters
            char c;
            foreach(char c1 in str)
            {
                c = c1;
                // Each char is cut to its low byte, so characters above 255 lose data.
                bitWriter.WriteByte( (byte)c );
            }
            // Write end string symbol
            bitWriter.WriteByte( 0 );
        }

        /// <summary>
        /// Gets the number of bits required for a given number.
        /// </summary>
        /// <param name="value">Value to measure size.</param>
        /// <returns>Number of bits.</returns>
        private int GetBitsSize(int value)
        {
            // The result is one more than the bit length of |value|, and callers add another bit
            // for the sign. For example, 5 (101b) gives 4, then 5 once the sign bit is added; 0
            // gives 1.
            int valueSize = 1;
            int temp = Math.Abs(value);
			while(temp > 0)
			{
				temp >>= 1;
				valueSize++;
			}

            return valueSize;
        }
        #endregion
        #endregion

        #region Based on AS
		#region IsEmptyMatrix
	    /// <summary>
	    /// This tests for the identity matrix; such a matrix is written as one zero byte, or
	    /// skipped, to save space.
	    /// </summary>
	    private bool IsEmptyMatrix(Matrix matrix)
        {
            if(matrix.Elements[0] == 1 &&
                matrix.Elements[1] == 0 &&
                matrix.Elements[2] == 0 &&
                matrix.Elements[3] == 1 &&
                matrix.Elements[4] == 0 &&
                matrix.Elements[5] == 0)
            {
                return true;
            }

            return false;
        }
        #endregion

		#region WriteMatrix
	    /// <summary>
	    /// Writes matrix and applies global paramenters.
	    /// </summary>
	    /// <param name="bitWriter">Bit writer to write into.</param>
	    /// <param name="matrix">Matrix to write.</param>
	    private void WriteMatrix( BitWriter bitWriter, Matrix matrix )
        {
            if(this.IsEmptyMatrix(matrix))
            {
                // Write matrix that has zero bits for each field flag
                bitWriter.WriteByte(0);
                return;
            }

            // FIXED - signed 32-bit number with the low 16 bits representing fraction
            if(matrix.Elements[0] != 1 ||
                matrix.Elements[3] != 1)
            {
                // HasScale = 1 if at least one of the scale terms is NOT 1.0
                bitWriter.WriteBit(true);

                // Scale terms are 16.16 fixed point, so a scale of 1.5 becomes 98304.
                int scaleX = (int)(matrix.Elements[0] * 0x10000);
                int scaleY = (int)(matrix.Elements[3] * 0x10000);
                int scaleBits = Math.Max(
					this.GetBitsSize(Math.Abs(scaleX)), 
                    this.GetBitsSize(Math.Abs(scaleY))
                    );// number of bits needed to encode scale term
                scaleBits++;	// for sign bit

                bitWriter.WriteBitValue(scaleBits, 5, false);
                bitWriter.WriteBitValue(scaleX, scaleBits, true);
                bitWriter.WriteBitValue(scaleY, scaleBits, true);
            }
            else
            {
                bitWriter.WriteBit(false);
            }

            // HasRotate - 1 bit
            // flag indicating the presence of a rotate and skew field
            if (matrix.Elements[1] != 0 ||
                matrix.Elements[2] != 0)
            {
                // HasRotate = 1 if at least one of the skew terms is NOT 0.0
                bitWriter.WriteBit(true);

                // The skew terms go into the rotate field in the same 16.16 fixed-point form as
                // the scale terms.
                int rotateSkew0 = (int)(matrix.Elements[1] * 0x10000);
				int rotateSkew1 = (int)(matrix.Elements[2] * 0x10000);
                int rotateBits = Math.Max(
					this.GetBitsSize(Math.Abs(rotateSkew0)), 
					this.GetBitsSize(Math.Abs(rotateSkew1))
					);	// number of bits needed to encode rotate and skew terms
                rotateBits++;	// for sign bit

                bitWriter.WriteBitValue(rotateBits, 5, false);
                bitWriter.WriteBitValue(rotateSkew0, rotateBits, true);
                bitWriter.WriteBitValue(rotateSkew1, rotateBits, true);
            }
            else
            {
                bitWriter.WriteBit(false);
            }

            // TranslateBits UB[5] == 0 if no trtanslation
            if(matrix.OffsetX == 0 && matrix.OffsetY == 0)
            {
                // A zero bit count means no translation bits follow.
                bitWriter.WriteBitValue(0, 5, false);
            }
            else
            {
                int translateBits = Math.Max(
					this.GetBitsSize(Math.Abs((int)(matrix.OffsetX * 20))), 
                    this.GetBitsSize(Math.Abs((int)(matrix.OffsetY * 20)))
					);  // number of bits needed to encode translate term
                translateBits++; // for sign bit

                bitWriter.WriteBitValue(translateBits, 5, false);
                // Only the translation is turned into twips; the scale and skew terms stay
                // unitless.
                bitWriter.WriteBitValue((int)(matrix.OffsetX * 20), translateBits, true);
                bitWriter.WriteBitValue((int)(matrix.OffsetY * 20), translateBits, true);
            }

			// write any left unwritten bits
			bitWriter.Flush();
        }
        #endregion
		#region WriteMorphShape
        
	    private void WriteMorphShape(
            GraphicsPath startPath,
            GraphicsPath endPath, 
            Color startPenColor,
            Color endPenColor,
            int startPenWidth,
			int endPenWidth,
            Color startFillColor, 
            Color endFillColor, 
            GradientType gradientType, 
            Color startGradientSecondColor, 
            Color endGradientSecondColor,
            Image image, 
            bool imageTiled, 
            Matrix transformMatrix)
        {
            BitWriter bitWriter = new BitWriter();

            this.WriteLongRecordHeader( bitWriter, RecordTagType.MorphShape, 0 );

            // Increase current shape id and get new one
            int shapeID = this.currentShapeID++;

            // Write shape ID
            bitWriter.WriteSI16( (short)shapeID );

            // Write start bounding rectangle
            RectangleF startBoundingRect = startPath.GetBounds();
            // GetBounds method can return empty rectangle for iosolated points
            if( startPath.PointCount > 0 && 
                startBoundingRect.X == 0 && 
                startBoundingRect.Y == 0 && 
                startBoundingRect.Width == 0 && 
                startBoundingRect.Height == 0 )
            {   
                PointF lastPoint = startPath.GetLastPoint();
                startBoundingRect = new RectangleF( lastPoint.X, lastPoint.Y, 0, 0 );
            }

            // Write end bounding rectangle
            RectangleF endBoundingRect = endPath.GetBounds();
            if(endPenWidth > 0)
            {
                // Both bounds are grown by the end pen width so that strokes are not clipped
                // during the morph.
                startBoundingRect.Inflate( endPenWidth, endPenWidth );
                endBoundingRect.Inflate( endPenWidth, endPenWidth );
            }
            WriteRectangle( bitWriter, startBoundingRect );
            WriteRectangle( bitWriter, endBoundingRect );

            // Write data offset
            long dataOffsetPos = bitWriter.BaseStream.Position;
            // This placeholder holds the offset from after the field to the end edges; it is
            // patched once the start shape is written.
            bitWriter.WriteSI32( 0 );
            
            // Write morphing fill styles 
            bool fill = this.WriteMorphingFillStyles(bitWriter, startBoundingRect, endBoundingRect,
                startFillColor, endFillColor, gradientType, startGradientSecondColor, endGradientSecondColor, image, imageTiled);

            // Write morphing line styles 
            bool line = false;
            if(startPenColor.IsEmpty && endPenColor.IsEmpty)
            {
                // no pen - 0 line styles
                bitWriter.WriteByte(0);
            }
            else
            {
                line = true;
                // only one line style
                bitWriter.WriteByte(1);
                // start line color and width, end line color and width
                bitWriter.WriteSI16( (short)(startPenWidth * 20f) );
                bitWriter.WriteSI16( (short)(endPenWidth * 20f) );
	            bitWriter.WriteBytes(this.GetColorBytes(startPenColor));
	            bitWriter.WriteBytes(this.GetColorBytes(endPenColor));
            }

            // write shape record of start shape
            this.WritePathShape( bitWriter, startPath, line, fill );

			// write terminating nulls in EndEdges
			bitWriter.Flush();

            // The 4 subtracted is the offset field itself.
            Int32 endOffset = (int)(bitWriter.BaseStream.Position - dataOffsetPos - 4);

            // write shape record of end shape
            this.WritePathShape( bitWriter, endPath, false, false );

			// write end of shape bit
			bitWriter.Flush();

            // Get full record length and write it into the header of the record
            int length = (int)(bitWriter.BytesWritten) - 6;
            bitWriter.BaseStream.Seek(0, SeekOrigin.Begin);

            this.WriteLongRecordHeader(bitWriter, RecordTagType.MorphShape, length);

            // Move back to write down the shape data offset
            bitWriter.BaseStream.Seek(dataOffsetPos, SeekOrigin.Begin);
            bitWriter.WriteSI32( endOffset );

            // Write data from helper steam into file
            bitWriter.BaseStream.Seek(0, SeekOrigin.End);
            ((MemoryStream)bitWriter.BaseStream).WriteTo(flashOutputStream);

            bitWriter.Close();

            // Process selection
            if(this.selectionUrl.Length > 0 || this.selectionTooltip.Length > 0)
            {
                int selectionCharacterID = shapeID;

				// When the bounds change during the morph, the clickable area is made as a
				// transparent fill of the end shape and written with the moving characters.
				if( startBoundingRect.X != endBoundingRect.X ||
                    startBoundingRect.Y != endBoundingRect.Y ||
                    startBoundingRect.Width != endBoundingRect.Width ||
                    startBoundingRect.Height != endBoundingRect.Height )
				{
					RectangleF pathRect = endPath.GetBounds();

					if( endPath.PointCount > 2 && 
						pathRect.Width > 0 &&
						pathRect.Height > 0 )
					{
						// Create Movie Shape only bigger path
                        movingCharacter = true;
                        this.FillPath(Color.Transparent, endPath, transformMatrix);
                        movingCharacter = false;
					}
					else if ( endPath.PointCount == 2 )
					{
						using( Pen selectionPen = new Pen( Color.Transparent, endPenWidth ) )
						{
                            movingCharacter = true;
							PointF[] points = endPath.PathPoints;

                            using(GraphicsPath lineSelectionPath = FlashGraphics.GetWidenLinePath(
                                selectionPen, points[0], points[1]))
                            {
                                this.FillPath(Color.Transparent, lineSelectionPath, transformMatrix);
                            }
                            movingCharacter = false;
						}
					}
				}
				else
				{
                    ProcessSelection(selectionCharacterID, transformMatrix);
				}
            }
        }
        
        /// <summary>
        /// Writes morphing fill styles.
        /// </summary>
        /// <returns>True if fill is not None.</returns>
        private bool WriteMorphingFillStyles(
            BitWriter bitWriter,
			RectangleF startBoundingRect,
			RectangleF endBoundingRect,
			Color startFillColor, 
			Color endFillColor, 
            GradientType gradientType, 
            Color startGradientSecondColor, 
            Color endGradientSecondColor,
            Image image, 
            bool imageTiled)
        {
            // Get fill settings
            FillStyleType fillStyle = FillStyleType.None;
            
            int imageID = -1;
            Matrix imageTransf = null;
            Matrix imageTransf2 = null;

            if(image != null)
            {
                // Increase current shape ID and get new one
                imageID = this.currentShapeID++;

                this.WriteDefineBitsJpeg2(image, imageID);

                fillStyle = imageTiled ? FillStyleType.RepeatingBitmapFill : FillStyleType.ClippedBitmapFill;

                imageTransf = new Matrix();
                imageTransf2 = new Matrix();
                if(fillStyle == FillStyleType.ClippedBitmapFill ||
                    fillStyle == FillStyleType.NonSmoothedClippedBitmap)
                {
                    // Both bitmap matrices use the end bounds, so the image stays the same size
                    // during the morph.
                    imageTransf.Translate(endBoundingRect.X, endBoundingRect.Y);
                    imageTransf.Scale(20f * endBoundingRect.Width / image.Width, 20f * endBoundingRect.Height / image.Height);

                    imageTransf2.Translate(endBoundingRect.X, endBoundingRect.Y);
                    imageTransf2.Scale(20f * endBoundingRect.Width / image.Width, 20f * endBoundingRect.Height / image.Height);
                }
                else
                {
                    imageTransf.Scale(20f, 20f);
                    imageTransf2.Scale(20f, 20f);
                }
            }

            // Create and setup gradient transform matrix if image isn't specified
            Matrix gradientMatrix = null;
            Matrix gradientMatrix2 = null;
            bool linearCenteredGradient = false;
            if( image == null && gradientType != GradientType.None )
            {
                // Setup fill style
                fillStyle = (gradientType == GradientType.Center) ? 
                    FillStyleType.RadialGradientFill : FillStyleType.LinearGradientFill;

                // Create gradient matrix
                gradientMatrix = new Matrix();
                gradientMatrix2 = new Matrix();


                gradientMatrix.Translate(
					startBoundingRect.X + startBoundingRect.Width / 2f,
					startBoundingRect.Y + startBoundingRect.Height / 2f );

                gradientMatrix2.Translate(
					endBoundingRect.X + endBoundingRect.Width / 2f,
					endBoundingRect.Y + endBoundingRect.Height / 2f );


                gradientMatrix.Scale( 
                    startBoundingRect.Width * 20f / 32768f,
                    startBoundingRect.Height * 20f / 32768f);
                
                gradientMatrix2.Scale( 
                    endBoundingRect.Width * 20f / 32768f,
                    endBoundingRect.Height * 20f / 32768f);


                float gradientAngle = 0f;
                if(gradientType == GradientType.DiagonalLeft)
                {
                    gradientAngle = 45f;
                }
                else if(gradientType == GradientType.DiagonalRight)
                {
                    gradientAngle = 135f;
                }
                else if(gradientType == GradientType.HorizontalCenter)
                {
                    gradientAngle = 90f;
                    linearCenteredGradient = true;
                }
                else if(gradientType == GradientType.LeftRight)
                {
                    gradientAngle = 0f;
                }
                else if(gradientType == GradientType.TopBottom)
                {
                    gradientAngle = 90f;
                }
                else if(gradientType == GradientType.VerticalCenter)
                {
                    gradientAngle = 0f;
                    linearCenteredGradient = true;
                }
                gradientMatrix.Rotate(gradientAngle);
                gradientMatrix2.Rotate(gradientAngle);
            }

            // A solid morph fill needs both colors; if either is empty the shape has no fill.
            if(image == null && gradientType == GradientType.None &&
                !startFillColor.IsEmpty && !endFillColor.IsEmpty)
            {
                // Solid fill
                fillStyle = FillStyleType.SolidFill;
            }

            // Write shape definition
            bitWriter.WriteByte( fillStyle == FillStyleType.None ? (byte)0 : (byte)1 );

            if(fillStyle != FillStyleType.None)
            {
                bitWriter.WriteByte( (byte)fillStyle );
                if( fillStyle == FillStyleType.SolidFill )
                {
                    // Write fill color
                    bitWriter.WriteBytes( GetColorBytes(startFillColor) );
                    bitWriter.WriteBytes( GetColorBytes(endFillColor) );
                }
                else if(
                    fillStyle == FillStyleType.ClippedBitmapFill ||
                    fillStyle == FillStyleType.NonSmoothedClippedBitmap ||
                    fillStyle == FillStyleType.RepeatingBitmapFill ||
                    fillStyle == FillStyleType.NonSmoothedRepeatingBitmap )
                {
                    bitWriter.WriteSI16( (short)imageID );
                    WriteMatrix( bitWriter, imageTransf ); //start transform
                    WriteMatrix( bitWriter, imageTransf2 ); //end transform
                }
                else if( fillStyle == FillStyleType.LinearGradientFill ||
                    fillStyle == FillStyleType.RadialGradientFill)
                {
                    WriteMatrix( bitWriter, gradientMatrix ); //start transform
                    WriteMatrix( bitWriter, gradientMatrix2 ); //end transform
                    bitWriter.WriteByte( (byte)(linearCenteredGradient ? 3 : 2) ); // Spread mode and gradient interpolation
                    bitWriter.WriteByte( 0 ); // Number of gradients
                    
                    // Gradiend colors at point 0 and .5
                    bitWriter.WriteBytes( GetColorBytes(startFillColor) );
                    // Each morph gradient stop holds a start and an end ratio; the first stop is
                    // at 0 for both.
                    bitWriter.WriteByte( 0 );
                    bitWriter.WriteBytes( GetColorBytes(endFillColor) );
					
					if( linearCenteredGradient )
					{
						// Set middle gradient position
						bitWriter.WriteByte( 128 );
						bitWriter.WriteBytes( GetColorBytes(startGradientSecondColor) );
						bitWriter.WriteByte( 128 ); 
						bitWriter.WriteBytes( GetColorBytes(endGradientSecondColor) );
					}
					else
					{
						// Set end gradient position
						bitWriter.WriteByte( 255 );
						bitWriter.WriteBytes( GetColorBytes(startGradientSecondColor) );
						bitWriter.WriteByte( 255 ); 
						bitWriter.WriteBytes( GetColorBytes(endGradientSecondColor) );
					}

                    // Gradiend colors at point .5 and 1
                    if(linearCenteredGradient)
                    {
                        bitWriter.WriteByte( 255 );
                        bitWriter.WriteBytes( GetColorBytes(startFillColor) );
                        bitWriter.WriteByte( 255 );
                        bitWriter.WriteBytes( GetColorBytes(endFillColor) );
                    }
                }
            }

            if(gradientMatrix != null)
            {
                gradientMatrix.Dispose();
                gradientMatrix2.Dispose();
            }
            if(imageTransf != null)
            {
                imageTransf.Dispose();
                imageTransf2.Dispose();
            }

            return (fillStyle != FillStyleType.None);
        }
        
		/// <summary>
		/// Writes shape records of the path.
		/// </summary>
		/// <param name="bitWriter">Bit writer to write into.</param>
		/// <param name="path">Path to write.</param>
		/// <param name="lineStyle">Indicates whether the line style is used.</param>
		/// <param name="fillStyle">Indicates whether the fill style is used.</param>
        private void WritePathShape(BitWriter bitWriter, GraphicsPath path, bool lineStyle, bool fillStyle)
        {
        	// Write number of fill and line styles
        	// only allow one of them in each shape. Should use fillstyle for open paths
			bitWriter.WriteBitValue(fillStyle ? 1 : 0, 4, false); // Number of fill styles
        	bitWriter.WriteBitValue(lineStyle ? 1 : 0, 4, false); // Number of line styles
			
			if( path.PointCount > 0 )
			{
				// Flatten the path (looses Bezier curves)
				path.Flatten();

				// Travers the path points
				int pathIndex = 0;
				Point points = Point.Empty;
				Point currentPoint = Point.Empty;
				Point startPathPoint = Point.Empty;
				PointF[] pathPoints = path.PathPoints;
				byte[] pathTypes = path.PathTypes;
				bool moveToPoint = true; // Indicates that next point is first point in the closed segment
				foreach(PointF pointF in pathPoints)
				{
					// Update point coordinates
					currentPoint = new Point(
						(int)(pointF.X * 20f),
						(int)(pointF.Y * 20f));

					if(moveToPoint)
					{
						// First point in the segment - create new style
						this.WriteStyleChangeRecord(bitWriter, fillStyle, lineStyle, currentPoint.X, currentPoint.Y);
						startPathPoint = new Point(currentPoint.X, currentPoint.Y);
						moveToPoint = false;
					}
					else
					{
						// Write stright edge record 
						this.WriteStraightEdgeRecord( bitWriter, 
							(currentPoint.X - points.X), (currentPoint.Y - points.Y));

						// Check if path has been closed - draw edge from last point to first one
						if( pathIndex < pathPoints.Length - 1 && pathTypes[pathIndex+1] == 0)
						{
							if((pathTypes[pathIndex] & 0x80) == 0x80)
							{
								// Path has been closed - draw line to start path point
								this.WriteStraightEdgeRecord( bitWriter,
									(startPathPoint.X - currentPoint.X), (startPathPoint.Y - currentPoint.Y));
							}
							moveToPoint = true;
						}
					}
					points = currentPoint;
					++pathIndex;
				}
				// Check path end point type
				if((pathTypes[pathPoints.Length-1] & 0x80) == 0x80)
				{
					// Path has been closed - draw line to start path point
					this.WriteStraightEdgeRecord( bitWriter,
						(startPathPoint.X - points.X), (startPathPoint.Y - points.Y));
				}
			}

            // End shape
            this.WriteEndShapeRecord(bitWriter);
        }

        internal void WriteMorphShape( GraphicsPath startPath, GraphicsPath endPath, 
            Color startPenColor, Color endPenColor, int startPenWidth, int endPenWidth,
            Matrix transformMatrix)
        {
            this.WriteMorphShape(startPath, endPath, startPenColor, endPenColor, startPenWidth, endPenWidth,
                Color.Empty, Color.Empty, GradientType.None, Color.Empty, Color.Empty, null, false, transformMatrix);
        }
        internal void WriteMorphShape( 
			GraphicsPath startPath, 
			GraphicsPath endPath, 
			Color startFillColor, 
			Color endFillColor, 
			GradientType gradientType, 
			Color startGradientSecondColor, 
			Color endGradientSecondColor,
            Image image, 
			bool imageTiled, 
			Matrix transformMatrix)
        {
            this.WriteMorphShape( startPath, endPath, 
                Color.Empty, Color.Empty, 0, 0, 
                startFillColor, endFillColor, 
                gradientType, startGradientSecondColor, endGradientSecondColor,
                image, imageTiled, transformMatrix);
        }
        #endregion
        #endregion
    }
}
