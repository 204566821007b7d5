using System.Globalization;

namespace SyvonixCommon
{
	public static partial class MathUsefull
	{
		/// <summary>True when the text is a number.</summary>
		public static bool IsNumber(string Value)
		{
			double d;
			return !string.IsNullOrEmpty(Value) && double.TryParse(Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
		}
	}
}
