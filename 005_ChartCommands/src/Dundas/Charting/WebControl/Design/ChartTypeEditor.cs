using System;
using Dundas.Charting.WebControl.ChartTypes;
using System.Drawing;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// Property editor for ChartType property of the series.
	/// </summary>
	internal class ChartTypeEditor : System.Drawing.Design.UITypeEditor
	{
		// current chart type registry
		private ChartTypeRegistry chartTypeRegistry = null;

		/// <summary>
		/// Indicates whether the UITypeEditor provides a form of painting that indicates the value of a specified object.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>true if System.Drawing.Design.UITypeEditor.PaintValue(System.Object,System.Drawing.Graphics,Syste...</returns>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The registry is captured here and reused by PaintValue, so painting depends on this
			// method having been called with a series context first.
			if(context != null && context.Instance != null && context.Instance is Series && ((Series)context.Instance).ServiceContainer != null)
			{
				// get the current chart type registry
				chartTypeRegistry = (ChartTypeRegistry)(((Series)context.Instance).ServiceContainer.GetService(typeof(ChartTypeRegistry)));
			}
			
			
			// Returns true even when no registry was found; PaintValue then draws nothing.
			return true;
		}

		/// <summary>
		/// Paints a representative value of the specified object to the specified canvas.
		/// </summary>
		/// <param name="e">A System.Drawing.Design.PaintValueEventArgs that indicates what to paint and where to paint it.</param>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			string				chartTypeName = String.Empty;

			if(chartTypeRegistry != null && e != null)	
			{
			// Both a string name and the enum value are accepted; the enum is turned into its
			// registry name.
			if(e.Value is string)
			{
				chartTypeName = (string)e.Value;
			}
			else if(e.Value is SeriesChartType)
			{
					chartTypeName = Series.SeriesChartTypeToString((SeriesChartType)e.Value);
				}
				// An empty name means the value was neither form, so nothing is drawn.
				if(chartTypeName != String.Empty)
				{
				IChartType				chartType = chartTypeRegistry.GetChartType(chartTypeName);
				Image					image = null;

				if(chartType != null)
				{
					image = chartType.GetImage(chartTypeRegistry);
				}

				if(image != null)
				{
					// The preview image is scaled into the bounds given by the grid.
					e.Graphics.DrawImage(image, e.Bounds);
				}
			}
		}
	}
}
}
