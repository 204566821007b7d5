// Stand-in for the chart engine's axis labels and value kinds (CustomLabel and its enums, value and
// interval types, hatch and gradient kinds) as the chart library's label collection, rendering helper
// and callback manager use them: plain holders of what their callers set.
using System;
using System.Drawing;

namespace Dundas.Charting.WebControl
{
	public enum LabelMark { None, SideMark, LineSideMark, Box }

	public enum LabelRow { First, Second }

	[Flags]
	public enum GridTick { None = 0, TickMark = 1, Gridline = 2, All = 3 }

	public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

	public enum ChartValueTypes { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time }

	public enum GradientType { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }

	public enum ChartHatchStyle { None, Vertical, Shingle, WideUpwardDiagonal }

	public class CustomLabel
	{
		internal Axis _axis;
		internal bool _serialize = true;
		internal bool _lastSubLabel;

		public CustomLabel() { }

		public CustomLabel(double fromPosition, double toPosition, string text, int labelRow, LabelMark markStyle)
			: this(fromPosition, toPosition, text, labelRow, markStyle, GridTick.None) { }

		public CustomLabel(double fromPosition, double toPosition, string text, LabelRow row, LabelMark markStyle)
			: this(fromPosition, toPosition, text, 0, markStyle, GridTick.None) { Row = row; }

		public CustomLabel(double fromPosition, double toPosition, string text, LabelRow row, LabelMark markStyle, GridTick gridTick)
			: this(fromPosition, toPosition, text, 0, markStyle, gridTick) { Row = row; }

		public CustomLabel(double fromPosition, double toPosition, string text, int labelRow, LabelMark markStyle, GridTick gridTick)
		{
			From = fromPosition; To = toPosition; Text = text; RowIndex = labelRow; LabelMark = markStyle; GridTick = gridTick;
		}

		[System.ComponentModel.TypeConverter(typeof(Design.AxisLabelDateValueConverter))]
		public double From { get; set; }
		[System.ComponentModel.TypeConverter(typeof(Design.AxisLabelDateValueConverter))]
		public double To { get; set; }
		public string Name { get; set; } = "Custom Label";
		public string Text { get; set; } = "";
		public int RowIndex { get; set; }
		public LabelRow Row { get; set; }
		public string ToolTip { get; set; } = "";
		public string MapAreaAttributes { get; set; } = "";
		public GridTick GridTick { get; set; }
		public string Href { get; set; } = "";
		public LabelMark LabelMark { get; set; }
		public Color MarkColor { get; set; } = Color.Empty;
		public Color TextColor { get; set; } = Color.Empty;
		public string Image { get; set; } = "";
		public string ImageHref { get; set; } = "";
		public Color ImageTranspColor { get; set; } = Color.Empty;
		public string ImageMapAreaAttributes { get; set; } = "";
		public Axis GetAxis() { return _axis; }
	}
}
