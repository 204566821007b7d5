using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Drawing.Drawing2D;
using Dundas.Charting.WebControl;

namespace ChartCommands
{
	/// <summary>
	/// ElementPositionConverter converter.
	/// </summary>
	internal class ElementPositionConverter : ExpandableObjectConverter
	{
		#region Converter methods
		/// <summary>
		/// CanConvertFrom method.
		/// </summary>
		/// <param name="context">Descriptor context</param>
		/// <param name="sourceType">Source type</param>
		/// <returns>Can convert</returns>
		public override bool CanConvertFrom(
			 ITypeDescriptorContext context, 
			 Type sourceType)
		{
			// Only string input is handled here; all other source types are deferred to the base
			// converter.
			if(sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// CanConvertTo method.
		/// </summary>
		/// <param name="context">Descriptor context</param>
		/// <param name="destinationType">Destination type</param>
		/// <returns>Can convert</returns>
		public override bool CanConvertTo(
			 ITypeDescriptorContext context, 
			 System.Type destinationType)
		{
			if(destinationType == typeof(ElementPosition))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// ConvertTo method.
		/// </summary>
		/// <param name="context">Descriptor context</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">Converted value</param>
		/// <param name="destinationType">Conversion type</param>
		/// <returns>Converted object</returns>
		public override object ConvertTo( 
			ITypeDescriptorContext context, 
			CultureInfo culture, 
			object value,
			System.Type destinationType)
		{
			if(destinationType == typeof(string))
			{
				// This cast throws if the value is not an ElementPosition.
				return ((ElementPosition)value).ToString();
			}
			return base.ConvertTo( context, culture, 
				value, destinationType );
		}

		/// <summary>
		/// ConvertFrom method.
		/// </summary>
		/// <param name="context">Descriptor context</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">Converted value</param>
		/// <returns>Converted object</returns>
		public override object ConvertFrom(
			ITypeDescriptorContext context, 
			CultureInfo culture, 
			object value)
		{
			if (value is string)
			{
				string strValue = (string)value;
				// A single case-insensitive keyword, compared with the invariant culture, maps to
				// a default ElementPosition; any other text is parsed as coordinates.
				if (String.Compare(strValue, StringDecoder.Decode("ᒪᓞᓝᓘ"), true, CultureInfo.InvariantCulture) == 0)
				{
					return new ElementPosition();
				}
				else
				{
					// Check the string value and split it into coordinates
                    string[] coords = ((string)value).Split(new char[] { ',' });

					// Check coordinates values and convert them into float
					if(coords.Length == 4)
					{
						// The four comma-separated parts become X, Y, width and height, parsed
						// with the invariant culture so the decimal separator never clashes with
						// the comma used between parts.
						return new ElementPosition(
							float.Parse(coords[0], CultureInfo.InvariantCulture),
							float.Parse(coords[1], CultureInfo.InvariantCulture),
							float.Parse(coords[2], CultureInfo.InvariantCulture),
							float.Parse(coords[3], CultureInfo.InvariantCulture));
					}
					else
					{
						// Any count other than four parts is rejected; a part that is not a valid
						// number makes float.Parse throw a FormatException instead.
						throw new ArgumentException( StringDecoder.Decode("ᒮᓕᓎᓖᓎᓗᓝᒹᓘᓜᓒᓝᓒᓘᓗᒬᓘᓗᓟᓎᓛᓝᓎᓛᒉᒖᒉᒲᓗᓌᓘᓛᓛᓎᓌᓝᒉᓜᓝᓛᓒᓗᓐᒉᓏᓘᓛᓖᓊᓝᒗᒉᒽᓑᓎᒉᓁᒕᒉᓂᒕᒉᓀᓒᓍᓝᓑᒉᓊᓗᓍᒉᒱᓎᓒᓐᓑᓝᒉᓘᓏᒉᓝᓑᓎᒉᓛᓎᓌᓝᓊᓗᓐᓕᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓎᒗᓐᒗᒉᒉᒋᒙᒕᒙᒕᒚᒙᒙᒕᒚᒙᒙᒋ") );
					}
				} 
			}//if ( value is string )
			return base.ConvertFrom( context, culture, value );
		}
		#endregion
	}

}
