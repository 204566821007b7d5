namespace Dundas.Charting.WebControl.ChartTypes
{
	using System;
	using System.Drawing;

	internal class SplineAreaChart : AreaChart
	{
		public SplineAreaChart()
		{
			// Tension 0.5 is what turns the inherited area outline into a smoothed curve;
			// GetDefaultTension returns the same value, so change both together.
			lineTension = 0.5f;
		}

		#region Chart Type name

		/// <summary>
		/// Gets chart type name
		/// </summary>
		public override string Name
		{
			get
			{
				return "SplineArea";
			}
		}

		#endregion

		#region Image

		/// <summary>
		/// Gets an image for the chart type
		/// </summary>
		/// <returns>Chart type image</returns>
		public override Image GetImage(ChartTypeRegistry registry)
		{
			// Gets chart image from the resources
			return (Image)registry.ResourceManager.GetObject(Name + "ChartType");
		}
		#endregion

		/// <summary>
		/// Gets default value of the LineTesion
		/// </summary>
		protected override float GetDefaultTension()
		{
			return 0.5f;
		}

		/// <summary>
		/// Is LineTension supported?
		/// </summary>
		protected override bool IsLineTensionSupported()
		{
			// Returning true lets the inherited area drawing honor LineTension instead of drawing
			// straight segments.
			return true;
		}
	}
}
