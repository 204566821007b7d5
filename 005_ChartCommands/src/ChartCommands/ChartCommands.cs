/*
 * Snapshots a chart axis's layout settings and restores them later. IntervalList holds four raw
 * values (interval, interval type, offset, offset type) that it copies from or onto a Grid or
 * LabelStyle, and it can also be built from a four-part semicolon-separated string. AxisState owns
 * five IntervalLists plus the label font, auto-fit, range, margin, enabled and line-color values.
 * It reads them all when constructed, and WriteToAxis pushes the saved values back onto the same
 * axis. ChartImageInfo joins a grid id, image URL and image map into one description string.
 */
using System;
using System.Drawing;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	#region Exceptions

	internal class ChartException : Exception
	{
		#region Constructors
		public ChartException() : base()
		{
		}

		public ChartException(string message) : base(message)
		{
		}
		#endregion
	}
	#endregion

	#region GridResultTag

	/// <summary>
	/// Fields start as empty strings, so a default-constructed instance has text to concatenate
	/// even when no property is set.
	/// </summary>
	internal class ChartImageInfo
	{
		#region Fields

		string imageUrl = String.Empty;
		string imageMap = String.Empty;
		string gridId = String.Empty;

		#endregion

		#region Constructors
		internal ChartImageInfo()
		{
		}
		internal ChartImageInfo(string gridID, string imageUrl, string imageMap)
		{
			gridId = gridID;
			this.imageUrl = imageUrl;
			this.imageMap = imageMap;
		}
		#endregion

		#region Properties

		internal string ImageUrl { get { return imageUrl; } set { imageUrl = value; } }
		internal string ImageMap { get { return imageMap; } set { imageMap = value; } }
		internal string GridId { get { return gridId; } set { gridId = value; } }
		#endregion

		#region Methods
		internal string BuildDescription()
		{
			// Joins gridId, imageUrl and imageMap in that order with fixed separators between
			// them; a field set to null adds nothing, because C# string concatenation treats null
			// as empty.
			return (StringDecoder.Decode("ᓄ") + gridId + StringDecoder.Decode("ᒣᓄᒊ") + imageUrl + StringDecoder.Decode("ᒌᒌ") + imageMap + StringDecoder.Decode("ᒊᓆᓆ"));
		}
		#endregion

	}
	#endregion

	#region GridInterval
	[Serializable]
	internal class IntervalList
	{
		#region Constructors

		internal IntervalList()
		{
		}
		#endregion

		#region Fields

		/// <summary>
		/// Defaults to 1, so a new list reports HasInterval as true before anything is read into
		/// it.
		/// </summary>
		internal double interval = 1;
		internal DateTimeIntervalType intervalType;
		internal double intervalOffset;
		internal DateTimeIntervalType offsetType;
		internal bool isEnabled = false;
		#endregion

		#region Properties

		internal double Interval { get { return interval; } }

		internal DateTimeIntervalType IntervalType
		{
			get
			{
				// Only the getter maps NotSet and Auto to Number; the stored field keeps its
				// value, and the Write methods send the raw field, not this result.
				if (intervalType == DateTimeIntervalType.NotSet || intervalType == DateTimeIntervalType.Auto)
				{
					return DateTimeIntervalType.Number;
				}
				else
				{
					return intervalType;
				}
			}
		}
		internal double IntervalOffset
		{
			get
			{
				// A NaN offset is reported as 0.
				if (!double.IsNaN(intervalOffset))
				{
					return intervalOffset;
				}
				return 0;
			}
		}
		internal DateTimeIntervalType OffsetType
		{
			get
			{
				// With offsetType Auto, the offset type follows the effective interval type. For
				// example, intervalType Days gives Days, while intervalType Auto gives Number.
				if (offsetType == DateTimeIntervalType.NotSet)
				{
					return DateTimeIntervalType.Auto;
				}
				else if (offsetType == DateTimeIntervalType.Auto)
				{
					return IntervalType;
				}
				else
				{
					return offsetType;
				}
			}
		}

		/// <summary>
		/// Zero or a negative interval gives false, and so does NaN, since every comparison with
		/// NaN is false.
		/// </summary>
		internal bool HasInterval { get { return interval > 0; } }
		#endregion

		#region Methods

		/// <summary>
		/// Copies the raw values without normalizing them, so NotSet, Auto or NaN round-trip
		/// unchanged through WriteToGrid.
		/// </summary>
		internal void ReadFromGrid(Grid grid)
		{
			interval = grid.Interval;
			intervalType = grid.IntervalType;
			offsetType = grid.IntervalOffsetType;
			intervalOffset = grid.IntervalOffset;
		}
		internal void ReadFromLabel(LabelStyle label)
		{
			interval = label.Interval;
			intervalType = label.IntervalType;
			offsetType = label.IntervalOffsetType;
			intervalOffset = label.IntervalOffset;
		}

		internal void WriteToGrid(Grid grid)
		{
			grid.Interval = interval;
			grid.IntervalType = intervalType;
			grid.IntervalOffsetType = offsetType;
			grid.IntervalOffset = intervalOffset;
		}
		internal void WriteToLabel(LabelStyle label)
		{
			label.Interval = interval;
			
			label.IntervalType = intervalType;
			label.IntervalOffsetType = offsetType;
			label.IntervalOffset = intervalOffset;
		}

		/// <summary>
		/// Capture and Apply are aliases for the Read and Write methods, for callers that use those
		/// names.
		/// </summary>
		internal void Capture(Grid grid) { ReadFromGrid(grid); }
		internal void Capture(LabelStyle label) { ReadFromLabel(label); }
		internal void Apply(Grid grid) { WriteToGrid(grid); }
		internal void Apply(LabelStyle label) { WriteToLabel(label); }

		/// <summary>
		/// Expects exactly four ';'-separated parts: number, enum name, number, enum name. For
		/// example, "2;Days;0;Auto" gives interval 2, type Days, offset 0 and offset type Auto.
		/// Null input or a different part count throws FormatException, and a bad part fails inside
		/// double.Parse or Enum.Parse.
		/// </summary>
		internal static IntervalList Parse(string st)
		{
			if (st == null)
			{
				throw new FormatException(StringDecoder.Decode("ᒬᓊᓗᓗᓘᓝᒉᓌᓘᓗᓟᓎᓛᓝᒉᒐᓗᓞᓕᓕᒐᒉᓝᓘᒉᓃᓘᓘᓖᒲᓗᓝᓎᓛᓟᓊᓕᒭᓊᓝᓊᒗ"));
			}

			IntervalList u = new IntervalList();
			string[] sts = st.Split(new char[] { ';' });
			if (sts.Length == 4)
			{
				u.interval = double.Parse(sts[0]);
				u.intervalType = (DateTimeIntervalType)Enum.Parse(typeof(DateTimeIntervalType), sts[1]);
				u.intervalOffset = double.Parse(sts[2]);
				u.offsetType = (DateTimeIntervalType)Enum.Parse(typeof(DateTimeIntervalType), sts[3]);
			}
			else
			{
				throw new FormatException(StringDecoder.Decode("ᒬᓊᓗᓗᓘᓝᒉᓌᓘᓗᓟᓎᓛᓝᒉᒐ") + st + StringDecoder.Decode("ᒐᒉᓝᓘᒉᓃᓘᓘᓖᒲᓗᓝᓎᓛᓟᓊᓕᒭᓊᓝᓊᒗ"));
			}
			return u;
		}

		/// <summary>
		/// Null input leaves the label unchanged. A non-string becomes null through 'as', so Parse
		/// throws and the exception is swallowed. The label is only written after a successful
		/// parse, but an exception from a setter part way through silently skips the remaining
		/// writes.
		/// </summary>
		internal static void ApplyToLabel(LabelStyle label, object o)
		{

				try
				{
					if (o == null)
					{
						return;
					}
					IntervalList u = Parse(o as string);
					u.WriteToLabel(label);
				}
				catch (Exception)
				{
				}
		}

		/// <summary>
		/// Same rules as ApplyToLabel, applied to a Grid.
		/// </summary>
		internal static void ApplyToGrid(Grid grid, object o)
		{


					try
					{
						if (o == null)
						{
							return;
						}
						IntervalList u = Parse(o as string);
						u.WriteToGrid(grid);
					}
					catch (Exception)
					{
					}

		}

		public override string ToString()
		{
			return string.Format(StringDecoder.Decode("ᓤᒙᓦᒤᓤᒚᓦᒤᓤᒛᓦᒤᓤᒜᓦ"), interval, intervalType, intervalOffset, offsetType);
		}
		#endregion
	}
	#endregion

	#region Axis2
	internal class AxisState
	{

		#region Fields



		Axis axis;
		IntervalList labelInterval = new IntervalList();
		IntervalList majorGridInterval = new IntervalList();
		IntervalList minorGridInterval = new IntervalList();
		IntervalList majorTickMarkInterval = new IntervalList();
		IntervalList minorTickMarkInterval = new IntervalList();

		bool margin;
		bool labelsAutoFit;
		LabelsAutoFitStyle labelsAutoFitStyle;
		/// <summary>
		/// Placeholder only, because the constructor's ReadFromAxis replaces it with the axis's
		/// label font.
		/// </summary>
		Font labelFont = new Font(ChartPicture.GetDefaultFontFamilyName(), 8.25f);
		int fontAngle;
		bool offsetLabels;

		/// <summary>
		/// NaN until the constructor reads the axis values.
		/// </summary>
		double minimum = double.NaN;
		double maximum = double.NaN;
		AxisEnabled enabled;
		Color lineColor = Color.Empty;

		#endregion

		#region Constructor
		internal AxisState(Axis axis)
		{
			this.axis = axis;
			// Reading at construction means the state reflects the axis as it was when created,
			// not when WriteToAxis is later called.
			this.ReadFromAxis();
		}

		#endregion

		#region Methods
		internal void ReadFromAxis()
		{
		

			this.ReadStates();

			labelsAutoFit = axis.LabelsAutoFit;
			labelsAutoFitStyle = axis.LabelsAutoFitStyle;
			labelFont = axis.LabelStyle.Font;
			offsetLabels = axis.LabelStyle.OffsetLabels;
			fontAngle = axis.LabelStyle.FontAngle;
			margin = axis.Margin;
			maximum = axis.Maximum;
			minimum = axis.Minimum;
			enabled = axis.Enabled;
			lineColor = axis.LineColor;

		}

		/// <summary>
		/// Restores everything that ReadFromAxis captured, so any axis change made after the last
		/// read is overwritten.
		/// </summary>
		internal void WriteToAxis()
		{
			this.WriteStates();

			axis.LabelsAutoFitStyle = labelsAutoFitStyle;
			axis.LabelStyle.Font = labelFont;
			axis.LabelStyle.OffsetLabels = offsetLabels;
			axis.LabelStyle.FontAngle = fontAngle;
			axis.LabelsAutoFit = labelsAutoFit;
			axis.Margin = margin;
			axis.Maximum = maximum;
			axis.Minimum = minimum;
			axis.Enabled = enabled;
			axis.LineColor = lineColor;
		}

		/// <summary>
		/// Must touch the same five label, grid and tick-mark pairs as ReadStates, so a list added
		/// to one method also has to be added to the other.
		/// </summary>
		internal void WriteStates()
		{
			labelInterval.WriteToLabel(axis.LabelStyle);
			majorGridInterval.WriteToGrid(axis.MajorGrid);
			minorGridInterval.WriteToGrid(axis.MinorGrid);
			majorTickMarkInterval.WriteToGrid(axis.MajorTickMark);
			minorTickMarkInterval.WriteToGrid(axis.MinorTickMark);
		}

		internal void ReadStates()
		{
			labelInterval.ReadFromLabel(axis.LabelStyle);
			majorGridInterval.ReadFromGrid(axis.MajorGrid);
			minorGridInterval.ReadFromGrid(axis.MinorGrid);
			majorTickMarkInterval.ReadFromGrid(axis.MajorTickMark);
			minorTickMarkInterval.ReadFromGrid(axis.MinorTickMark);
		}

		#endregion
	}
	#endregion

}
