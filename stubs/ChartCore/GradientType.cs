// Stand-in for the chart engine's GradientType enum.
namespace Dundas.Charting.WebControl
{
	public enum GradientType { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }
}
