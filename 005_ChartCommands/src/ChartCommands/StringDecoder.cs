/*
 * Shifts every character down by a fixed amount and returns the interned resulting string.
 */
namespace ChartCommands
{
	internal static class StringDecoder
	{
		internal static string Decode(string value)
		{
			char[] chrArray = value.ToCharArray();
			char[] chrArray1 = chrArray;
			int length = (int)chrArray.Length;
			while (true)
			{
				if (length <= 0)
				{
					break;
				}
				int num = length - 1;
				int num1 = num;
				// Works from the last index down to zero, so an empty input skips the loop.
				chrArray[num] = (char)(chrArray1[num1] - 5225);
				chrArray = chrArray1;
				length = num1;
			}
			return string.Intern(new string(chrArray));
		}
	}
}
