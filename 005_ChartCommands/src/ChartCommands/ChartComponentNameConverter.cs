using System;
using System.Collections;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ChartCommands
{
	/// <summary>
	/// Type Converter listing the names of the container's components
	/// that the chart accepts.
	/// </summary>
	internal class ChartComponentNameConverter : StringConverter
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
		/// returns true because only the listed values are allowed.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>true</returns>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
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
			ArrayList				availableValues = new ArrayList();
			
			// Names come from the design container, not from a chart, so this works whatever the
			// instance is.
			if( context != null && context.Container != null )
			{
				foreach( IComponent component in context.Container.Components )
				{
					// Only components the chart accepts as a data source are listed, each by its
					// site name.
					if(ChartImage.IsValidDataSource(component))
					{
						availableValues.Add( component.Site.Name );
					}
				}
			}

			// The decoded entry is always appended last, even when there is no container, so the
			// list is never empty.
			availableValues.Add(StringDecoder.Decode("ᒑᓗᓘᓗᓎᒒ"));
			
			return( new TypeConverter.StandardValuesCollection( availableValues ) );
		}
	}
}
