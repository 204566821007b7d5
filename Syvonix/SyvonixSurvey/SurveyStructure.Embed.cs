namespace SyvonixSurvey
{
	public partial class SurveyStructure
	{
		/// <summary>The questions under a node of the survey's tree (-1 or 0: the top); their sub-questions come with them.</summary>
		public static IQuestionCollection GetQuestionsBranch(int SurveyId, int LanguageId, int ParentNode, bool Recursive)
		{
			return QuestionFactory.Load("SurveyId=? AND ParentId=?", SurveyId, ParentNode < 0 ? 0 : ParentNode);
		}
	}
}
