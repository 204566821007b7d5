using System;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace ChartCommands
{
	/// <summary>
	/// StringConverter which return the list of table names 
	/// added to datasource.
	/// </summary>
	internal class DataSourceFieldConverter : StringConverter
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
			
			if(context != null && context.Instance != null)
			{
                Series 					series = null;
				IServiceContainer		serviceContainer = null;

				// Lookup order is series, first series of an array, chart, then the chart behind
				// an action list; each later step runs only while no container has been found.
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

				if (serviceContainer == null && context.Instance is Chart)
				{
					serviceContainer = ((Chart)context.Instance).ServiceContainer;
				}

				//If selecting DataSource from ActionList
				if (serviceContainer == null && context.Instance is Dundas.Charting.WebControl.Design.ChartActionList)
				{
					object cChart = ((Dundas.Charting.WebControl.Design.ChartActionList)context.Instance).Component;
					serviceContainer = ((Chart)cChart).ServiceContainer;
				}

				if(serviceContainer != null)
				{
					ChartImage image = (ChartImage)serviceContainer.GetService(
															typeof(ChartImage));

					if(image != null)
					{
						object dataSource = null;
						// The data source is taken from a static designer reference, not from the
						// context; when that reference is null, GetTableNames receives null.
						if( Dundas.Charting.WebControl.Design.DundasChartDesigner.controlDesigner != null )
						{
							dataSource = Dundas.Charting.WebControl.Design.DundasChartDesigner.controlDesigner.GetDataSource();
						}
						
						bool		bUseDataViewOnly = false;

						// Only for the property whose name equals the decoded string is
						// GetTableNames called with its second argument set to true.
						if( context.PropertyDescriptor != null &&
							context.PropertyDescriptor.Name == StringDecoder.Decode("ᒿᓊᓕᓞᓎᒶᓎᓖᓋᓎᓛᓜᓂ"))
						{
							bUseDataViewOnly = true;
						}


						ArrayList	list = Dundas.Charting.WebControl.ChartImage.GetTableNames( dataSource, bUseDataViewOnly );
						foreach( string sName in list )
						{
							availableValues.Add( sName );
						}

						// The decoded entry is appended after the table names, and only when the
						// ChartImage service was found.
						availableValues.Add(StringDecoder.Decode("ᒑᓗᓘᓗᓎᒒ"));
					}
				}
			}
			return( new TypeConverter.StandardValuesCollection( availableValues ) );
		}

	}
}
