namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// NotSet is zero, the default, and still draws solid; Solid is a separate explicit value.
	/// </summary>
	public enum ChartDashStyle
	{
		//
		// 摘要:
		//     No dash pattern is set. (Generates a solid line pattern.) This is the default
		//     value.
		NotSet,
		//
		// 摘要:
		//     A line consisting of dashes.
		Dash,
		//
		// 摘要:
		//     A line consisting of alternating dashes and dots.
		DashDot,
		//
		// 摘要:
		//     A line consisting of alternating dot-dot-dashes.
		DashDotDot,
		//
		// 摘要:
		//     A line consisting of dots.
		Dot,
		//
		// 摘要:
		//     A solid line.
		Solid
	}
}
