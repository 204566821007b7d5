using System;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;
using Dundas.Charting.WebControl.ChartTypes;
using System.Collections;

namespace ChartCommands
{
	/// <summary>
	/// StringConverter which return the list of chart types 
	/// added to the Chart.
	/// </summary>
	internal class ChartTypeNameConverter : StringConverter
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
		/// returns True because chart types can not be edited.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>True</returns>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
		}
	
		/// <summary>
		/// Function to get the list of 
		/// possible/legal values. When you click on the dropdown, a list appears
		/// which is populated by the chart type names from this list.
		/// </summary>
		///<param name="context">
		/// An ITypeDescriptorContext that can be used to gain addition information
		/// about the context
		///</param>
		///<returns>
		/// A TypeConverter.StandardValueCollection containing a list of charting
		/// mode types.
		///</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			ChartTypeRegistry		chartTypeRegistry = null;
			ArrayList				availableValues = new System.Collections.ArrayList();

			
			// Without a context instance an empty list is returned.
			if(context != null && context.Instance != null)
			{
				Series 					series = null;
				IServiceContainer		serviceContainer = null;

				series = context.Instance as Series;
				if (series != null &&
                    series.ServiceContainer != null)
                    serviceContainer = series.ServiceContainer;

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
					// get chart type registry object 
					chartTypeRegistry = (ChartTypeRegistry)serviceContainer.GetService(typeof(ChartTypeRegistry));
					
					if(chartTypeRegistry != null)
					{
                        // Only string keys are listed; keys of any other type are skipped.
                        foreach (object key in chartTypeRegistry.ChartTypes.Keys)
                        {
                            if (key is string)
                            {
                                availableValues.Add((string)key);
                            }
                        }
                    }
					else
					{
						// Once a container is found, a missing registry throws instead of
						// returning an empty list.
						throw (new InvalidOperationException(StringDecoder.Decode("ᒸᓋᓓᓎᓌᓝᒉᓞᓜᓎᓜᒉᒼᓎᓛᓒᓎᓜᒷᓊᓖᓎᒬᓘᓗᓟᓎᓛᓝᓎᓛᒉᓊᓗᓍᒉᓍᓘᒉᓗᓘᓝᒉᓙᓛᓘᓟᓒᓍᓎᒉᓊᓌᓌᓎᓜᓜᒉᓝᓘᒉᓝᓑᓎᒉᒬᓑᓊᓛᓝᒽᓢᓙᓎᒻᓎᓐᓒᓜᓝᓛᓢᒉᓜᓎᓛᓟᓒᓌᓎᒗ")));
					}
				}
			}
			// Sorted so the drop-down order does not depend on the registry's key order.
			availableValues.Sort();
			return(new TypeConverter.StandardValuesCollection( availableValues ));
		}
	}
}
