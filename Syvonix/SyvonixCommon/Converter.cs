using System;

namespace SyvonixCommon
{
	/// <summary>Lenient conversions: a value that does not convert gives the type's default.</summary>
	public static class Converter
	{
		public static int ToInt(object Value)
		{
			try { return Convert.ToInt32(Value); }
			catch { return 0; }
		}

		public static bool ToBoolean(object Value)
		{
			try { return Convert.ToBoolean(Value); }
			catch { return false; }
		}
	}
}
