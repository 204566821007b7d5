using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// TypeConverter supplying the names of the chart areas
	/// for use in design-time.
	/// </summary>
	internal class ChartAreaNameConverter : StringConverter
	{
		/// <summary>
		/// Returns true because chart has standard values.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(
												ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// returns false because values other than the listed ones are allowed.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>false</returns>
		public override bool GetStandardValuesExclusive(
												 ITypeDescriptorContext context)
		{
			return false;
		}
	
		/// <summary>
		/// This function recieves a context object for additional info
		/// </summary>
		///<param name="context">
		/// An ITypeDescriptorContext that can be used to gain addition information
		/// about the context
		///</param>
		///<returns>
		/// A TypeConverter.StandardValueCollection containing a list of available 
		/// Values
		///</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(
												ITypeDescriptorContext context)
		{   
			System.Collections.ArrayList availableValues = 
										new System.Collections.ArrayList();
			
			// Without a context instance the list is returned empty, never null.
			if(context != null && context.Instance != null)
			{
                Series series = context.Instance 
                    as Series;

				IServiceContainer serviceContainer = null;

				// The service container is looked up from a single series first; a chart behind an
				// action list then replaces it when one is found.
				if (context.Instance is Series && 
                    series.ServiceContainer != null)
					serviceContainer = series.ServiceContainer;

				if (context.Instance is Dundas.Charting.WebControl.Design.ChartActionList)
				{
					object cChart = ((Dundas.Charting.WebControl.Design.ChartActionList)context.Instance).Component;
					Chart chart = cChart as Chart;
					if (chart != null)
						serviceContainer = chart.ServiceContainer;
				}

				// For a multi-selection only the first element is inspected, so its chart supplies
				// the area names for all selected items.
				if(serviceContainer == null && context.Instance is Array)
				{
					Array tempSeries = (Array)context.Instance;
					if (tempSeries.Length > 0 && tempSeries.GetValue(0) is Series)
					{
                        serviceContainer = ((Series)tempSeries.GetValue(0)).ServiceContainer;
					}
				}

				if(serviceContainer != null)
				{
					// The ChartImage service holds the chart areas; if it is not registered, the
					// list stays empty.
					ChartImage image = (ChartImage)serviceContainer.GetService(
															typeof(ChartImage));

					if(image != null)
					{
                        foreach (ChartArea area in image.ChartAreas)
                        {
                            availableValues.Add(area.Name);
                        }
                    }
				}
			}
			
			
			// Values are not exclusive, so a name typed outside this list is still accepted.
			return new TypeConverter.StandardValuesCollection(availableValues);
		}
	}
}
