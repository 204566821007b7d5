using System;

namespace SyvonixVista
{
	public static class mdUsefull
	{
		/// <summary>The number with zeros before it up to Digits digits (5, 2 gives "05").</summary>
		public static string FormatNumberToString(int Number, int Digits)
		{
			return Number.ToString().PadLeft(Digits, '0');
		}

		/// <summary>The hour "HH:mm" of an OLE Automation time (the fraction of a day: 0.375 gives "09:00").</summary>
		public static string FromOATime(double Time)
		{
			return DateTime.FromOADate(Time).ToString("HH:mm");
		}
	}
}
