namespace ChartCommands
{
	/// <summary>
	/// Names DundasColorEditor gives its parts: the suffixes of the child control IDs and the HTML
	/// attributes it sets.
	/// </summary>
	internal static class TDataNames
	{
		internal const string Color = "_Color";
		internal const string Panel = "_Panel";
		internal const string Picker = "_Picker";
		internal const string Value = "value";
		internal const string OnClick = "onclick";
	}
}
