using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// Converter to convert axis label values to corresponding dates and times and back.
	/// </summary>
	internal class AxisLabelDateValueConverter : DoubleConverter
	{
		#region Type conversions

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
			// Determine if the conversion should be converted to a string formatted date-time
			if(context != null && 
				context.Instance != null && 
				destinationType == typeof(string))
			{
				// Get the date-time interval type of axis label
				DateTimeIntervalType intervalType = DateTimeIntervalType.Auto;
				double interval = 0;

				// The instance's IntervalType property is read by reflection, so any chart element
				// exposing it can use this converter; without it the type stays Auto.
				PropertyInfo propertyInfo = context.Instance.GetType().GetProperty( "IntervalType" );
				if(propertyInfo != null)
				{
					intervalType = (DateTimeIntervalType)propertyInfo.GetValue(context.Instance, null);
				}
				propertyInfo = context.Instance.GetType().GetProperty( "Interval" );
				if(propertyInfo != null)
				{
					interval = (double)propertyInfo.GetValue(context.Instance, null);
				}

				// Automatic interval type
				if (intervalType == DateTimeIntervalType.Auto)
				{
					// With an Auto interval type, the actual type comes from the owning axis,
					// either the instance itself or whatever its GetAxis method returns.
					Axis axis = null;
					if(context.Instance is Axis)
					{
						axis = (Axis)context.Instance;
					}
					else
					{
						MethodInfo methodInfo = context.Instance.GetType().GetMethod("GetAxis");
						if(methodInfo != null)
						{
							axis = (Axis)methodInfo.Invoke(context.Instance, null);
						}
					}
					if(axis != null)
					{
						intervalType = axis.GetAxisIntervalType();
					}
				}

				// A strip line with a nonzero Interval is shown as a plain number, since its
				// interval is an offset rather than a point in time.
				if((context.Instance.GetType() != typeof(StripLine)|| interval == 0) && intervalType != DateTimeIntervalType.Number && intervalType != DateTimeIntervalType.Auto)
				{
					// Interval types ordered before Hours show only the date; Hours and finer show
					// date and time with the culture's "g" pattern.
					if (intervalType < DateTimeIntervalType.Hours)
					{
						// The double is an OLE Automation date, so 0 shows as 30 December 1899 and
						// 1.5 as noon on 31 December 1899.
						DateTime date = DateTime.FromOADate((double)value);
						return date.ToShortDateString();
					}
					else
					{
						DateTime date = DateTime.FromOADate((double)value);
						return date.ToString("g",CultureInfo.CurrentCulture);
					}
				}
			}

			// Use base conversion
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
			object result = null;
			bool isDateTimeType = false;

			if(context != null && context.Instance != null)
			{
				// Get the date-time interval type of axis label
				DateTimeIntervalType intervalType = DateTimeIntervalType.Auto;
				// This lookup is case-sensitive and uses a lower-case name, so when no such public
				// property exists the type stays Auto and is resolved through the axis.
				PropertyInfo propertyInfo = context.Instance.GetType().GetProperty( "intervalType" );
				if(propertyInfo != null)
				{
					intervalType = (DateTimeIntervalType)propertyInfo.GetValue(context.Instance, null);
				}

				// Automatic interval type
				if (intervalType == DateTimeIntervalType.Auto)
				{
					Axis axis = null;
					if(context.Instance is Axis)
					{
						axis = (Axis)context.Instance;
					}
					else
					{
						MethodInfo methodInfo = context.Instance.GetType().GetMethod("GetAxis");
						if(methodInfo != null)
						{
							axis = (Axis)methodInfo.Invoke(context.Instance, null);
						}
					}
					if(axis != null)
					{
						intervalType = axis.GetAxisIntervalType();
					}
				}

				if(value is string && intervalType != DateTimeIntervalType.Number && intervalType != DateTimeIntervalType.Auto)
				{
					isDateTimeType = true;
				}
			}
			// A number is tried first; a failed parse leaves result null so the date parse below
			// still runs.
			try
			{
				result = base.ConvertFrom(context, culture, value);
			}
			catch(Exception)
			{
				result = null;
			}
			// Date parsing runs when the axis holds dates, or when the text was not a valid
			// number.
			if((isDateTimeType || result == null) && value is string)
			{
				// Try parsing the value into a date/time value
				try
				{
					// The parsed date is stored as its OLE Automation value, the same double form
					// the axis uses.
					result = DateTime.Parse((string)value, CultureInfo.CurrentCulture).ToOADate();
					if(result != null)
					{
						return result;
					}
				}
				catch(Exception)
				{
					result = null;
				}
			}
			// Reached only when no date could be parsed; this call throws the number conversion
			// error for invalid text.
			return base.ConvertFrom(context, culture, value);
		}
		#endregion
	}
}
