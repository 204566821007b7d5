using System.Drawing;

namespace Dundas.Charting.WebControl.ChartTypes
{
	/// <summary>
	/// Chart type uses spline line value and low value to create spline area chart type.
	/// </summary>
	internal class SplineRangeChart : RangeChart
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public SplineRangeChart():base()
		{
			// Starts at the same 0.5 that GetDefaultTension returns, so the spline curve matches
			// the reported default.
			lineTension = 0.5f;
		}

        /// <summary>
        /// Chart type name.
        /// </summary>
        public override string Name
		{
			get
			{
				return "SplineRange";
			}
		}

		/// <summary>
		/// Chart type image.
		/// </summary>
		/// <param name="registry">Chart types registry.</param>
		/// <returns>Stock image.</returns>
		public override Image GetImage(ChartTypeRegistry registry)
		{
			// The resource key is the chart type name plus "ChartType", so here it is
			// "SplineRangeChartType".
			return (Image)registry.ResourceManager.GetObject(Name + "ChartType");
		}

		/// <summary>
		/// Gets default tension value for spline charts.
		/// </summary>
		/// <returns></returns>
		protected override float GetDefaultTension()
		{
			return 0.5f;
		}

		/// <summary>
		/// Gets a value indicating whether default tension of lines for this chart can be modified.
		/// </summary>
		/// <returns></returns>
		protected override bool IsLineTensionSupported()
		{
			// Returning true lets the user override the 0.5 default tension.
			return true;
		}
	}
}
