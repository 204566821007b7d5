using System.Collections.Generic;

/// <summary>
/// Holds seven static dictionaries mapping strings to integers, and instances carry no state of
/// their own.
/// </summary>
internal class NameIndexTables
{
	/// <summary>
	/// Each static field starts as null and must be assigned before any lookup.
	/// </summary>
	internal static Dictionary<string, int> FirstIndex;

	internal static Dictionary<string, int> SecondIndex;

	internal static Dictionary<string, int> ThirdIndex;

	internal static Dictionary<string, int> FourthIndex;

	internal static Dictionary<string, int> FifthIndex;

	internal static Dictionary<string, int> SixthIndex;

	internal static Dictionary<string, int> SeventhIndex;

	public NameIndexTables()
	{
	}
}
