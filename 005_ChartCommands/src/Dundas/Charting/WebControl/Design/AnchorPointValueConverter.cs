namespace Dundas.Charting.WebControl.Design
{
	using System;
    using ChartCommands;

	#region AnchorPointValue converter class

	/// <summary>
	/// Annotation anchor point property converter. Converts from DataPoint to string, etc.
	/// </summary>
	public class AnchorPointValueConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
        /// Converts the specified value object to another type.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">
        /// A <see cref="System.Globalization.CultureInfo"/> that specifies the culture to represent the color.
        /// </param>
		/// <param name="value">The <b>Object</b> to convert.</param>
		/// <param name="destinationType">The <b>Type</b> to convert the value to.</param>
		/// <returns>The converted <param name="destinationType"> value.</param></returns>
		public override object ConvertTo(
			System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value, 
			Type destinationType)
		{
			// Define FromPoint value string
			if(destinationType == typeof(string))
			{
				// A null value shows the same text as the first root node of the axis tree, so
				// both editors display the unanchored state alike.
				if(value == null)
				{
					return StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ");
				}
				else if(value is DataPoint )
				{
					DataPoint	point = (DataPoint)value;
					// A point with no Series falls through to the base conversion.
					if(point.Series != null)
					{
						// IndexOf is zero-based, so the first point shows as 1; a point missing
						// from the collection gives -1 + 1 = 0.
						int		pointIndex = point.Series.Points.IndexOf(point) + 1;
						return point.Series.Name + StringDecoder.Decode("ᒉᒖᒉᒹᓘᓒᓗᓝ") + pointIndex.ToString();
					}
				}
			}

			// Doing default value conversion
            return base.ConvertTo(context, culture, value, destinationType);
        }
	}

	#endregion DataPointValue converter class

	#region Annotation axis value converter class

	/// <summary>
	/// Annotation Axis property converter. Converts from Axis to string
	/// </summary>
	public class AnnotationAxisValueConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Converts the specified value object to another type.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">
		/// A <see cref="System.Globalization.CultureInfo"/> that specifies the culture to represent the color.
		/// </param>
		/// <param name="value">The <b>Object</b> to convert.</param>
		/// <param name="destinationType">The <b>Type</b> to convert the value to.</param>
		/// <returns>The converted <param name="destinationType"> value.</param></returns>
		public override object ConvertTo(
			System.ComponentModel.ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, 
			object value, 
			Type destinationType)
		{
			// Define Axis item string
			if(destinationType == typeof(string))
			{
				if(value == null)
				{
					return StringDecoder.Decode("ᒷᓘᓝᒼᓎᓝ");
				}
				else if(value is Axis )
				{
					Axis		axis = (Axis)value;
					// An axis with no chartArea falls through to the base conversion instead of showing
					// only its own name.
					if(axis.chartArea != null)
					{
						return axis.chartArea.Name + StringDecoder.Decode("ᒉᒖᒉ") + axis.Name;
					}
				}
			}
			
			// Doing default value conversion
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	#endregion Annotation axis value converter class
}
