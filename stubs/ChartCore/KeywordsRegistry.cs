// Stand-in for the chart engine's keywords registry (KeywordsRegistry, KeywordInfo): the keywords that
// text properties such as Series.ToolTip may hold (those the stand-in Chart replaces), a chart service
// that KeywordValueEditor hands to KeywordTextForm.
using System.Collections;

namespace Dundas.Charting.WebControl
{
	internal class KeywordInfo
	{
		public string Name;
		public string Keyword;
		public string AppliesToTypes;
		public string AppliesToProperties;
		public bool SupportsFormatting;
		public bool SupportsValueIndex;

		public KeywordInfo(string name, string keyword, string appliesToTypes, string appliesToProperties, bool supportsFormatting, bool supportsValueIndex)
		{
			Name = name;
			Keyword = keyword;
			AppliesToTypes = appliesToTypes;
			AppliesToProperties = appliesToProperties;
			SupportsFormatting = supportsFormatting;
			SupportsValueIndex = supportsValueIndex;
		}

		/// <summary>The keyword's spellings.</summary>
		public string[] GetKeywords() { return new[] { Keyword }; }
	}

	internal class KeywordsRegistry
	{
		public readonly ArrayList List = new ArrayList();

		public KeywordsRegistry()
		{
			const string types = "Series,DataPoint", properties = "ToolTip,Href";
			List.Add(new KeywordInfo("Point Index", "#INDEX", types, properties, false, false));
			List.Add(new KeywordInfo("X Value", "#VALX", types, properties, true, false));
			List.Add(new KeywordInfo("Y Value", "#VAL", types, properties, true, false));
			List.Add(new KeywordInfo("Percent", "#PERCENT", types, properties, true, false));
		}
	}
}
