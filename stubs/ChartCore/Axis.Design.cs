// Stand-in for the chart engine's Axis members that the axis value converters read: the interval type
// the axis uses and the crossing value the crossing converter edits.
using System.ComponentModel;

namespace Dundas.Charting.WebControl
{
	public partial class Axis
	{
		internal DateTimeIntervalType InternalIntervalType = DateTimeIntervalType.Auto;

		[TypeConverter(typeof(Design.AxisCrossingValueConverter))]
		public double Crossing { get; set; } = double.NaN;
	}
}
