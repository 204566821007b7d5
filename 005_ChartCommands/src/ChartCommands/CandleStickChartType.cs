namespace ChartCommands
{
	using System.Drawing;
	using System.Drawing.Design;
	using Dundas.Charting.WebControl;
	using ChartTypes = Dundas.Charting.WebControl.ChartTypes;

	/// <summary>
	/// Candlestick chart type
	/// </summary>
	internal class CandleStickChartType : CustomChartTypeBase
	{
		/// <summary>
		/// Class constructor
		/// </summary>
		public CandleStickChartType()
			:
			base(ChartTypes.StockOpenCloseMarkStyle.CandleStick)
		{
			forceOpenCloseStyle = true;
		}

		/// <summary>
		/// Returns the chart type name
		/// </summary>
		/// <returns>The chart type name</returns>
		public override string Name
		{
			get
			{
				// This name also prefixes the icon's resource key in GetImage, so changing it
				// changes which image is found.
				return StringDecoder.Decode("ᒬᓊᓗᓍᓕᓎᒼᓝᓒᓌᓔ");
			}
		}

		/// <summary>
		/// Gets the chart type icon
		/// </summary>
		/// <param name="registry">Chart registry object</param>
		/// <returns>Icon image</returns>
		public override Image GetImage(ChartTypes.ChartTypeRegistry registry)
		{
			// A missing resource gives null, and the cast passes null through.
			return (Image)registry.ResourceManager.GetObject(Name + StringDecoder.Decode("ᒬᓑᓊᓛᓝᒽᓢᓙᓎ"));
		}
	}
}
