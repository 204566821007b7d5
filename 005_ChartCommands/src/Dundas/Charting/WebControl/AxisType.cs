namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Primary is zero and the default value of this enum.
	/// </summary>
	public enum AxisType
	{
		//
		// 摘要:
		//     The primary axis.
		Primary,
		//
		// 摘要:
		//     The secondary axis.
		Secondary
	}
}
