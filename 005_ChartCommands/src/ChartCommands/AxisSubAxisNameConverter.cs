using System;
using System.Collections;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ChartCommands
{
	/// <summary>
	/// Type Converter for AxisName, allows to select
	/// Series AxisName for a specific AxisType.
	/// </summary>
	internal class AxisSubAxisNameConverter : StringConverter
	{
		/// <summary>
		/// Returns true because axis type is dynamic based on XAxisType and
		/// YAxisType of the Series.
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
			
			if(context != null && context.Instance != null)
			{
                Series instanceSeries = context.Instance 
                    as Series;

					IServiceContainer serviceContainer = null;

				if (context.Instance is Series && 
                    instanceSeries.ServiceContainer != null)
					serviceContainer = instanceSeries.ServiceContainer;

				// A chart behind an action list replaces any container taken from a series above.
				if (context.Instance is Dundas.Charting.WebControl.Design.ChartActionList)
				{
					object cChart = ((Dundas.Charting.WebControl.Design.ChartActionList)context.Instance).Component;
					Chart chart = cChart as Chart;
					if (chart != null)
						serviceContainer = chart.ServiceContainer;
				}

				// For a multi-selection only the first element's chart is used.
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
					ChartImage image = (ChartImage)serviceContainer.GetService(
															typeof(ChartImage));

					if(image != null)
					{
                        // When the instance is an array, its first series decides the chart area
                        // and the axis types.
                        Series series = instanceSeries;
                        if (series == null && context.Instance is Array && ((Array)context.Instance).Length > 0)
                            series = ((Array)context.Instance).GetValue(0) as Series;
                        if (series != null)
                        {
                        // The series' chart area name is used to index image.ChartAreas.
                        string area = series.ChartArea;
                        Axis axis = null;
                        // Compared case-insensitively with a decoded property name; this branch
                        // picks AxisX or AxisX2 by the series' XAxisType.
                        if (string.Compare(context.PropertyDescriptor.Name, 
							StringDecoder.Decode("ᓁᒼᓞᓋᒪᓡᓒᓜᒷᓊᓖᓎ"), 
                                      true) == 0)
                        {
                            if (series.XAxisType == AxisType.Primary)
                            {
                                axis = image.ChartAreas[area].AxisX;
                            }
                            else
                            {
                                axis = image.ChartAreas[area].AxisX2;
                            }
                        }
                        // Same check for a second decoded name; this branch picks AxisY or AxisY2
                        // by the series' YAxisType.
                        if (string.Compare(context.PropertyDescriptor.Name, 
							StringDecoder.Decode("ᓂᒼᓞᓋᒪᓡᓒᓜᒷᓊᓖᓎ"), 
                                      true) == 0)
                        {
                            if (series.YAxisType == AxisType.Primary)
                            {
                                axis = image.ChartAreas[area].AxisY;
                            }
                            else
                            {
                                axis = image.ChartAreas[area].AxisY2;
                            }
                        }
                        // When the property name matches neither string, axis stays null and the
                        // list is empty.
                        if (axis != null)
                        {
                            foreach (SubAxis subaxis in axis.SubAxes)
                            {
                                availableValues.Add(subaxis.Name);
                            }
                        }
                        }
                    }
				}
			}
			
			
			return new TypeConverter.StandardValuesCollection(availableValues);
		}
	}
}
