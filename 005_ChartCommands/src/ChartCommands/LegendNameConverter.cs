using System;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace ChartCommands
{
	/// <summary>
	/// StringConverter which returns the list of Legend names 
	/// added to the chart.
	/// </summary>
	internal class LegendNameConverter : StringConverter
	{
		/// <summary>
		/// Returns true because the property has values that can be chosen. (Drop down menu).
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}

		/// <summary>
		/// returns false because values other than the listed ones are allowed.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>false</returns>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return false;
		}
	
		/// <summary>
		/// Function to get the list of 
		/// possible/legal values. When you click on the dropdown, a list appears
		/// which is populated by the names from this list.
		/// </summary>
		///<param name="context">
		/// An ITypeDescriptorContext that can be used to gain addition information
		/// about the context
		///</param>
		///<returns>
		/// A TypeConverter.StandardValueCollection containing a list of available 
		/// Values
		///</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			System.Collections.ArrayList availableValues = new System.Collections.ArrayList();
			
			// Without a context instance the list is returned empty.
			if(context != null && context.Instance != null)
			{
				Series 					series = null;
				IServiceContainer		serviceContainer = null;

				// Only a series or an array of series supplies the chart here; a chart or action
				// list instance yields an empty list.
				series = context.Instance as Series;
				if (series != null &&
                    series.ServiceContainer != null)
                    serviceContainer = series.ServiceContainer;

				if(serviceContainer == null && context.Instance is Array)
				{
					Array tempSeries = (Array)context.Instance;
					// For a multi-selection only the first element's chart is used.
					if (tempSeries.Length > 0 && tempSeries.GetValue(0) is Series)
					{
                        serviceContainer = ((Series)tempSeries.GetValue(0)).ServiceContainer;
                    }
				}

				if(serviceContainer != null)
				{
					// Legend names are read from the ChartImage service in collection order,
					// unsorted.
					ChartImage image = (ChartImage)serviceContainer.GetService(
															typeof(ChartImage));

					if(image != null)
					{
                        foreach (Legend legend in image.Legends)
                        {
                            availableValues.Add(legend.Name);
                        }
                    }
				}
			}
			
			
			return( new TypeConverter.StandardValuesCollection( availableValues ) );
		}
	}
}
