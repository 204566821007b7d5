/*
 * Declares a chart element that holds its ChartPicture and a parent of the same interface, so
 * elements can chain upward.
 */
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	internal interface IChartElement
	{
		ChartPicture Chart
		{
			get;
			set;
		}

		IChartElement Parent
		{
			get;
			set;
		}
	}
}
