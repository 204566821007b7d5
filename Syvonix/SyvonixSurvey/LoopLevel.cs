using System.Collections.Generic;
using SyvonixCommon;
using SyvonixDAL;

namespace SyvonixSurvey
{
	/// <summary>A loop level of a survey (AV_Survey_Levels): the questions asked once per loop iteration.</summary>
	public interface ILoopLevel
	{
		int Id { get; }
		string Caption { get; }
		/// <summary>The shortcuts of the level's questions, separated by ';'.</summary>
		string QuestionsInLevel { get; }
	}

	public interface ILoopLevelCollection : IObjectCollection<ILoopLevel> { }

	public class LoopLevelCollection : ObjectCollection<ILoopLevel>, ILoopLevelCollection { }

	public class LoopLevel : DbObject, ILoopLevel
	{
		public LoopLevel(DbObjectComposite Row) : base(Row)
		{
			List<string> shortcuts = new List<string>();
			foreach (IQuestion q in QuestionFactory.Load("LevelId=?", Id)) shortcuts.Add(q.Shortcut);
			QuestionsInLevel = string.Join(";", shortcuts);
		}

		public string Caption { get { return Name; } }
		public string QuestionsInLevel { get; private set; }
	}

	public static class LoopLevelFactory
	{
		/// <summary>The loop levels of the survey (captions are in the survey's one language).</summary>
		public static ILoopLevelCollection GetCollection(int SurveyId, int LanguageId)
		{
			LoopLevelCollection c = new LoopLevelCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_Levels", "LevelId", "Caption", "SurveyId=?", SurveyId))
				c.Add(new LoopLevel(row));
			return c;
		}
	}
}
