using System;
using System.Globalization;

namespace SyvonixCommon
{
	public static partial class MathUsefull
	{
		/// <summary>True when the value is a number or a text of a number.</summary>
		public static bool IsNumber(object Value)
		{
			if (Value == null || Value is bool) return false;
			return IsNumber(Convert.ToString(Value, CultureInfo.InvariantCulture));
		}
	}
}
