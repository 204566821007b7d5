using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// Converter to convert axis minimum and maximum values to corresponding dates and times and back.
	/// </summary>
	internal class AxisMinMaxValueConverter : DoubleConverter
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
				context.Instance is Axis)
			{
				Axis axis = (Axis)context.Instance;

				if(destinationType == typeof(string))
				{
					// With an Auto interval type, the format follows the axis value type:
					// DateTime, Date and Time values all show date and time.
					if(axis.InternalIntervalType == DateTimeIntervalType.Auto)
					{
						if(axis.GetAxisValuesType() == ChartValueTypes.DateTime ||
							axis.GetAxisValuesType() == ChartValueTypes.Time||
							axis.GetAxisValuesType() == ChartValueTypes.Date)
						{
							DateTime date = DateTime.FromOADate((double)value);
							return date.ToString("g",CultureInfo.CurrentCulture);
						}
					}
					else if (axis.InternalIntervalType != DateTimeIntervalType.Number)
					{
						// Explicit interval types before Hours show the date only, and finer types
						// add the time.
						if (axis.InternalIntervalType < DateTimeIntervalType.Hours)
						{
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

			if(context != null && context.Instance != null && context.Instance is Axis)
			{
				Axis axis = (Axis)context.Instance;

				// Only string input can be a date; other values go straight to the number
				// conversion.
				if(value is string)
				{
					if(axis.InternalIntervalType == DateTimeIntervalType.Auto)
					{
						if(axis.GetAxisValuesType() == ChartValueTypes.DateTime ||
							axis.GetAxisValuesType() == ChartValueTypes.Date||
							axis.GetAxisValuesType() == ChartValueTypes.Time)
						{
							isDateTimeType = true;
						}
					}
					else if (axis.InternalIntervalType != DateTimeIntervalType.Number)
					{
						isDateTimeType = true;
					}
				}
			}
			// A failed number parse is swallowed so that date text can still be tried below.
			try
			{
				result = base.ConvertFrom(context, culture, value);
			}
			catch(Exception)
			{
				result = null;
			}
			// Text is tried as a date when the axis holds dates or when the number parse failed,
			// so a date typed on a numeric axis is still accepted.
			if((isDateTimeType || result == null) && value is string)
			{
				// Try parsing the value into a date/time value
				try
				{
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
			// Repeating the base conversion surfaces its error when neither form parsed.
			return base.ConvertFrom(context, culture, value);
		}
		#endregion
	}
}
