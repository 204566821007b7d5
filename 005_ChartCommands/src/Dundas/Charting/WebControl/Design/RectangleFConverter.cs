using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using System.Web.UI.Design.WebControls;

namespace Dundas.Charting.WebControl.Design
{
    /// <summary>
    /// Convert RectangleF to plain text (comma-separated)
    /// </summary>
	internal class RectangleFConverter : TypeConverter 
	{
		/// <summary>
		/// Overriden to indicate that this converter element support properties
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// The grid then shows X, Y, Width and Height as child rows.
			return true;
		}
		
		/// <summary>
		/// Overriden to reduce the property grid elements from 8 to 4 elements
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, 
			object value, Attribute[] attributes)
		{
			// Without a component instance the full base property set is returned.
			if(context != null && context.Instance != null)
			{
				PropertyDescriptorCollection propertyDescriptorCollection = base.GetProperties(context, value, attributes);

				// Remove element we doesn't need
				for(int index = 0; index < propertyDescriptorCollection.Count; index++)
				{
					PropertyDescriptor descriptor = propertyDescriptorCollection[index];
					if(descriptor.Name != "X" && descriptor.Name != "Y" && 
						descriptor.Name != "Width" && descriptor.Name != "Height")
					{
						// The index goes back one after a removal, so the element that moves into
						// this slot is checked too.
						propertyDescriptorCollection.RemoveAt(index--);
					}
				}

				return propertyDescriptorCollection;
			}
			return base.GetProperties (context, value, attributes);
		}

		/// <summary>
		/// CanConvertFrom for string
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}
		
		/// <summary>
		/// CanConvertTo for RectangleF
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(RectangleF))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// ConvertTo a text
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if(context != null && context.Instance != null &&
				destinationType == typeof(string))
			{
				RectangleF rect = (RectangleF)value;
				// Invariant culture keeps '.' as the decimal mark, e.g. "1.5,2,100,50". A comma
				// decimal mark would clash with the separator and break ConvertFrom.
				return rect.X.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
					"," + rect.Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
					"," + rect.Width.ToString(System.Globalization.CultureInfo.InvariantCulture) + 
					"," + rect.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
		
		/// <summary>
		/// ConvertFrom text
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if(context != null && context.Instance != null && value is string)
			{
				string[] strValue = ((string)value).Split(new char[] { ',' });
				// Exactly four parts are required. Each part must be an invariant-culture number,
				// or float.Parse throws.
				if(strValue.Length == 4)
				{
					return new RectangleF(	float.Parse(strValue[0], System.Globalization.CultureInfo.InvariantCulture), 
						float.Parse(strValue[1], CultureInfo.InvariantCulture), 
						float.Parse(strValue[2], CultureInfo.InvariantCulture), 
						float.Parse(strValue[3], CultureInfo.InvariantCulture));
				}
				else
					throw new ArgumentException(
						"Incorrect string format. X, Y, Width and Height of the rectangle must be specified. For example: \"0,0,100,100\"");
			}
			return base.ConvertFrom (context, culture, value);
		}
	}
}
