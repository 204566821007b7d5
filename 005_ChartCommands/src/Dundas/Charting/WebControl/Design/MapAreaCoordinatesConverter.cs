using System;
using System.ComponentModel;
using System.Globalization;

namespace Dundas.Charting.WebControl.Design
{
	/// <summary>
	/// MapAreaCoordinatesConverter.
	/// </summary>
	internal class MapAreaCoordinatesConverter : ArrayConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="sourceType">A Type that represents the type you want to convert from.</param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if(sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts the given object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">The CultureInfo to use as the current culture.</param>
		/// <param name="value">The Object to convert.</param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if(value is string)
			{
				string floatStrings = ((string)value);
				// The text is split on commas only, and each piece is parsed with the invariant
				// culture. For example, "10,20,30" gives {10, 20, 30}. An empty or non-numeric
				// piece makes float.Parse throw FormatException.
				string[] floatStr = floatStrings.Split(new Char[]{','});
				float[] floats = new float[floatStr.Length];
				for(int i=0; i<floatStr.Length; i++)
				{
					floats[i] = float.Parse(floatStr[i], CultureInfo.InvariantCulture);
				}
				return floats;
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// The value must be a float array; any other type fails on this cast.
				float[] floats = (float[])value;
				string floatStrings = "";
				foreach(float fl in floats)
				{
					// Each number is written with the invariant culture, so ConvertFrom can read it
					// back. A comma goes after every item, and the trailing one is trimmed below.
					// For example, {1.5, 2} gives "1.5,2", and an empty array gives "".
					floatStrings += fl.ToString(CultureInfo.InvariantCulture) + ",";
				}
				return floatStrings.TrimEnd(new char[]{','});
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
