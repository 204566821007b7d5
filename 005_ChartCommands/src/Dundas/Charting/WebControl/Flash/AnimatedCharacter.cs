using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Dundas.Charting.WebControl.Flash
{
	/// <summary>
	/// Represent animated character
	/// </summary>
	[
	Serializable()
	]
	internal class AnimatedCharacter
	{
		/// <summary>
		/// Character ID
		/// </summary>
		public int CharacterID;

		/// <summary>
		/// Transformation matrix
		/// </summary>
		public Matrix TransformMatrix;

		/// <summary>
		/// Sratrt frame in flash movie
		/// </summary>
		public int StartFrame = -1;

		/// <summary>
		/// End frame in flash movie
		/// </summary>
		public int EndFrame = -1;

		/// <summary>
		/// Characters should be repeated
		/// </summary>
		public bool Repeat;

		/// <summary>
		/// Delay time before repeating
		/// </summary>
		public double RepeatDelay;

		/// <summary>
		/// Start color
		/// </summary>
		public Color StartColor = Color.Empty;

		/// <summary>
		/// End color
		/// </summary>
		public Color EndColor = Color.Empty;

		/// <summary>
		/// Offset
		/// </summary>
		public SizeF EndOffset = SizeF.Empty;

		/// <summary>
		/// Toggles that indicates if the offset should be scaled
		/// </summary>
		public bool ScaleOffset = true;

		/// <summary>
		/// Toggles that indicates if the color tweaking should be scale 
		/// proporionaly to the characters color opacity
		/// </summary>
		public bool ScaleColor = true;

		/// <summary>
		/// Indicates that this character is morphed character changs it points.
		/// </summary>
		public bool IsMorphingCharacter = true;

		/// <summary>
		/// Indicates that this character should be removed by ID.
		/// </summary>
		public int RemoveCharcterById = -1;

		/// <summary>
		/// Indicates that character was added to the flash movie object.
		/// </summary>
		public bool IsPlaced;

		/// <summary>
		/// Private constructor to avoid casual creation. Required by serialization.
		/// </summary>
		private AnimatedCharacter()
		{}

		/// <summary>
		/// Public constructor of animated character
		/// </summary>
		/// <param name="characterId">Character ID.</param>
		/// <param name="matrix">Transfom matrix.</param>
		/// <param name="startFrame">Start frame number.</param>
		/// <param name="endFrame">End frame number.</param>
		/// <param name="repeat">Repeat indicator.</param>
		/// <param name="repeatDelay">Delay time before repeating.</param>
		public AnimatedCharacter(
			int characterId,
			Matrix matrix,
			int startFrame,
			int endFrame,
			bool repeat,
			double repeatDelay)
		{
			// Only the fields listed here are set; colors stay Color.Empty, offset stays
			// SizeF.Empty and IsMorphingCharacter keeps its default of true.
			this.CharacterID = characterId;
			this.TransformMatrix = matrix;
			this.StartFrame = startFrame;
			this.EndFrame = endFrame;
			this.Repeat = repeat;
			this.RepeatDelay = repeatDelay;
		}

		/// <summary>
		/// Public constructor of animated character that tweas static characters.
		/// </summary>
		/// <param name="characterId">Character ID.</param>
		/// <param name="matrix">Transfom matrix.</param>
		/// <param name="startFrame">Start frame number.</param>
		/// <param name="endFrame">End frame number.</param>
		/// <param name="repeat">Repeat indicator.</param>
		/// <param name="repeatDelay">Delay time before repeating.</param>
		/// <param name="startColor">Start framge color.</param>
		/// <param name="endColor">End framge color.</param>
		/// <param name="endOffset">End character offset.</param>
		public AnimatedCharacter(
			int characterId,
			Matrix matrix,
			int startFrame,
			int endFrame,
			bool repeat,
			double repeatDelay,
			Color startColor,
			Color endColor,
			SizeF endOffset)
		{
			// This constructor marks the character as static (not morphing), so it is tweened by
			// color and offset rather than by changing its points.
			this.IsMorphingCharacter = false;
			this.CharacterID = characterId;
			this.TransformMatrix = matrix;
			this.StartFrame = startFrame;
			this.EndFrame = endFrame;
			this.Repeat = repeat;
			this.RepeatDelay = repeatDelay;
			// StartColor and EndColor may be Color.Empty; the fields default to Color.Empty, so an
			// empty value reads the same as one never set.
			this.StartColor = startColor;
			this.EndColor = endColor;
			// EndOffset is stored as given, and ScaleOffset (default true) and ScaleColor (default
			// true) are left unchanged.
			this.EndOffset = endOffset;
		}
	}	
}
