/*
 * Draws a preview of a MarkerStyle value, as in a property grid cell. PaintValue takes marker
 * attributes from the edited instance, or from its first element when several are selected, then
 * draws the marker centered in the cell bounds. It reuses one cached ChartGraphics, pointing it at
 * each event's Graphics. Nothing is drawn for MarkerStyle.None or when no attributes are found.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// Marker editor
	/// </summary>
	internal class MarkerStyleEditor : UITypeEditor
	{
		/// <summary>
		/// GetPaintValueSupported method.
		/// </summary>
		/// <param name="context">Descriptor context</param>
		/// <returns>Supported</returns>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Returning true makes the editor host call PaintValue to draw the preview.
			return true;
		}

		/// <summary>
		/// PaintValue method.
		/// </summary>
		/// <param name="e">PaintValue parameters</param>
		private ChartGraphics chartGraph;
		public override void PaintValue(PaintValueEventArgs e)
		{
			if(e.Value is MarkerStyle)
			{
				if(this.chartGraph == null)
					this.chartGraph = new ChartGraphics(null);

				chartGraph.Graphics = e.Graphics;

				DataPointAttributes attributes = null;

				// Get Attributes
				if(e.Context != null && e.Context.Instance != null)
				{
					object instance = e.Context.Instance;

					// An empty array leaves instance as the array itself, which matches no check
					// below, so nothing is drawn.
					if(e.Context.Instance is System.Array)
					{
                        System.Array array = (System.Array)e.Context.Instance;
						if(array.Length > 0)
							instance = array.GetValue(0);
					}
					if (instance is Series)
					{
						attributes = (DataPointAttributes)instance;
					}
					else if (instance is DataPoint)
					{
						attributes = (DataPointAttributes)instance;
					}
					else if (instance is DataPointAttributes)
					{
						attributes = (DataPointAttributes)instance;
					}
					else if (instance is LegendItem)
					{
						// LegendItem is not a DataPointAttributes, so its marker settings are
						// copied into a new object and border width keeps that object's default.
						attributes = new DataPointAttributes();
						attributes.MarkerColor = ((LegendItem)instance).MarkerColor;
						attributes.MarkerBorderColor = ((LegendItem)instance).MarkerBorderColor;
						attributes.MarkerSize = ((LegendItem)instance).MarkerSize;
					}
				}

				if(attributes != null && (MarkerStyle)e.Value != MarkerStyle.None)
				{
					// For bounds X=0 and Width=20, the center is 10 - 0.5 = 9.5.
					PointF markerPos = new PointF(e.Bounds.X + e.Bounds.Width / 2f - 0.5f, e.Bounds.Y + e.Bounds.Height / 2f - 0.5f); 

					Color markerColor = attributes.MarkerColor == Color.Empty ? Color.Black : attributes.MarkerColor;

					// Limit marker size to the available height
					int markerSize = attributes.MarkerSize;
					// A 20-pixel-high cell caps a size-30 marker at 16, keeping a margin.
					if(markerSize > e.Bounds.Height - 4)
						markerSize = e.Bounds.Height - 4;
					
					chartGraph.DrawMarkerAbs(
						markerPos, 
						(MarkerStyle)e.Value, 
						markerSize, 
						markerColor, 
						attributes.MarkerBorderColor, 
						attributes.MarkerBorderWidth,
						"",
						Color.Empty,
						0,
						Color.Empty,
						RectangleF.Empty,
						true);
				}
			}
		}
	}
}
