// Stand-in for the chart engine's Axis members that the axis value converters read: the interval type
// the axis uses and the type of the values on it (those of the series its chart area holds), and the
// crossing value the crossing converter edits.
using System.ComponentModel;

namespace Dundas.Charting.WebControl
{
	public partial class Axis
	{
		internal DateTimeIntervalType InternalIntervalType = DateTimeIntervalType.Auto;

		[TypeConverter(typeof(Design.AxisCrossingValueConverter))]
		public double Crossing { get; set; } = double.NaN;

		/// <summary>The value type of the series on this axis: X values for X axes, Y values for Y axes.</summary>
		internal ChartValueTypes GetAxisValuesType()
		{
			Chart owner = chartArea != null ? chartArea.chart : null;
			if (owner != null)
				foreach (Series series in owner.Series)
					if (series.ChartArea == chartArea.Name)
						return name.StartsWith("X") ? series.XValueType : series.YValueType;
			return ChartValueTypes.Double;
		}
	}
}
