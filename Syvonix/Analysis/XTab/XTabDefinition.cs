using SyvonixChart;
using SyvonixCommon;
using SyvonixSurvey;

namespace Analysis.XTab
{
	/// <summary>What a cross-tab calculates: the questions in rows, columns and edges, on what interviews, with what settings.</summary>
	public interface IXTabDefinition
	{
		int SurveyId { get; set; }
		/// <summary>Made for an AJAX request.</summary>
		bool IsAjaxSpecific { get; set; }
		string Title { get; set; }
		IQuestionCollection QuestionsInRow { get; }
		IQuestionCollection QuestionsInColumn { get; }
		IQuestionCollection QuestionsInEdge { get; }
		/// <summary>When set, the results are charts drawn with it.</summary>
		IChartTemplate ChartTemplate { get; set; }
		IXTabSettings Settings { get; set; }
		/// <summary>The sub-population, level, universe and weighting of the whole cross-tab.</summary>
		IItemProperties Properties { get; }
		/// <summary>The waves selected, null for all interviews.</summary>
		IWaveCollection Waves { get; set; }
	}

	public class XTabDefinition : IXTabDefinition
	{
		public int SurveyId { get; set; }
		public bool IsAjaxSpecific { get; set; }
		public string Title { get; set; } = string.Empty;
		public IQuestionCollection QuestionsInRow { get; } = QuestionFactory.GetCollection();
		public IQuestionCollection QuestionsInColumn { get; } = QuestionFactory.GetCollection();
		public IQuestionCollection QuestionsInEdge { get; } = QuestionFactory.GetCollection();
		public IChartTemplate ChartTemplate { get; set; }
		public IXTabSettings Settings { get; set; } = XTabSettingsFactory.GetSettings();
		public IItemProperties Properties { get; } = new ItemProperties();
		public IWaveCollection Waves { get; set; }
	}
}
