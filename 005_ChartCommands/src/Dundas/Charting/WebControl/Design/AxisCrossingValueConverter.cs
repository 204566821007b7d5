using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// Converter to convert axis crossing value. This class in required for design time
	/// property grid only.
	/// </summary>
	internal class AxisCrossingValueConverter : AxisMinMaxValueConverter
	{
		/// <summary>
		/// Returns whether this object supports a standard set of values that can be picked from a list
		/// </summary>
		/// <param name="context">Context</param>
		/// <returns>Always returns true.</returns>
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns whether the collection of standard values returned from GetStandardValues is an exclusive list. 
		/// </summary>
		/// <param name="context">Context</param>
		/// <returns>Always returns false.</returns>
		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Not exclusive, so the user can also type a number or a date besides Auto, Min and
			// Max.
			return false;
		}

		/// <summary>
		/// Gets a collection of standard values for the data type this validator is designed for.
		/// </summary>
		/// <param name="context">Context</param>
		/// <returns>Collection of the Auto, Min and Max values.</returns>
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			// NaN, Double.MinValue and Double.MaxValue stand for Auto, Min and Max, and ConvertTo
			// and ConvertFrom map these names both ways.
			ArrayList list = new ArrayList();
			list.Add(Double.NaN);
			list.Add(Double.MinValue);
			list.Add(Double.MaxValue);
	        
			return new TypeConverter.StandardValuesCollection(list);
		}

		/// <summary>
		/// Converts the given value object to the specified type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType) 
		{
			// The value is always unboxed as a double, so these keywords are checked ahead of the
			// date formatting in the base class.
			double doubleValue = (double)value;
			if(destinationType == typeof(string))
			{
				if(Double.IsNaN(doubleValue))
				{
					return "Auto";
				}
				if(doubleValue == Double.MinValue)
				{
					return "Min";
				}
				if(doubleValue == Double.MaxValue)
				{
					return "Max";
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if(value is string)
			{
				string convertString = (string)value;
				// The keywords match in any case, so "auto" and "Auto" both give NaN, and they are
				// checked before any number or date parsing.
				if(String.Compare(convertString, "AUTO", true, CultureInfo.InvariantCulture) == 0)
				{
					return Double.NaN;
				}
				if(String.Compare(convertString, "MIN", true, CultureInfo.InvariantCulture) == 0)
				{
					return Double.MinValue;
				}
				if(String.Compare(convertString, "MAX", true, CultureInfo.InvariantCulture) == 0)
				{
					return Double.MaxValue;
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
