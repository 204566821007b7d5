using System;
using Dundas.Charting.WebControl;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Reflection;

namespace ChartCommands
{
	/// <summary>
	/// StringConverter which return the list of series names 
	/// of the chart.
	/// </summary>
	internal class SeriesNameConverter : StringConverter
	{
		/// <summary>
		/// Returns true because the property has values that can be chosen. (Drop down menu).
		/// </summary>
		/// <param name="context">Passed in context.</param>
		/// <returns>Returns true.</returns>
		public override bool GetStandardValuesSupported( 
            ITypeDescriptorContext context )
		{
            return true;
		}

		/// <summary>
		/// returns false because values other than the listed ones are allowed.
		/// </summary>
		/// <param name="context">Passed in context.</param>
		/// <returns>false</returns>
		public override bool GetStandardValuesExclusive( 
            ITypeDescriptorContext context )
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
		/// A TypeConverter.StandardValueCollection containing a list of series names.
		///</returns>
		public override TypeConverter.StandardValuesCollection 
            GetStandardValues( 
            ITypeDescriptorContext context )
		{
            SeriesCollection seriesCollection = null;
			ArrayList				availableValues = new System.Collections.ArrayList();

			// Without a context instance an empty list is returned.
			if(context != null && context.Instance != null)
			{
				// A public method with the decoded name is looked up by reflection, so any
				// instance type that exposes it works; an overloaded name makes GetMethod throw
				// AmbiguousMatchException.
				System.Reflection.MethodInfo 
                    method = context.Instance.GetType().GetMethod(
                    StringDecoder.Decode("ᒰᓎᓝᒼᓎᓛᓟᓒᓌᓎ"));

				if (method != null)
				{
					// It is called with the SeriesCollection type as its one argument; a result of
					// another type makes the cast throw InvalidCastException.
					object[] paramArray = new object[1];
					paramArray[0] = typeof(SeriesCollection);
					seriesCollection = (SeriesCollection)method.Invoke(context.Instance, paramArray);
				}

				if(seriesCollection != null)
				{
					foreach (Series s in seriesCollection.GetSeries())
                    {
                        availableValues.Add(s.Name);
                    }
                }
				else
				{
					// A missing method or a null result throws, naming the instance type, rather
					// than returning an empty list.
					throw (new InvalidOperationException(
                        string.Concat(StringDecoder.Decode("ᒸᓋᓓᓎᓌᓝᒉᒋ"), 
                        context.Instance.GetType().ToString(), 
                        StringDecoder.Decode(
                        "ᒋᒉᓞᓜᓎᓜᒉᒼᓎᓛᓒᓎᓜᒷᓊᓖᓎᒬᓘᓗᓟᓎᓛᓝᓎᓛᒉᓊᓗᓍᒉᓍᓘᒉᓗᓘᓝᒉᓙᓛᓘᓟᓒᓍᓎᒉᓊᓌᓌᓎᓜᓜᒉᓝᓘᒉᓝᓑᓎᒉᒭᓊᓝᓊᒶᓊᓗᓊᓐᓎᓛᒉᓜᓎᓛᓟᓒᓌᓎᒗ"))));
				}
			}
			
			
			return(
                new TypeConverter.StandardValuesCollection(availableValues));
		}
	}
}
