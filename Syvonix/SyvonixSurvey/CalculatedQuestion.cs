/*
 * Reads a survey's calculated questions, kept in their own table, and lets each stand in as an
 * IQuestion. The factory loads the survey's rows of AV_Survey_CalculatedQuestions that have
 * isDeleted=0, and each CalculatedQuestion reads its fields from its row when asked.
 */
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixSurvey
{
	/// <summary>A question calculated from others by a script (AV_Survey_CalculatedQuestions).</summary>
	public interface ICalculatedQuestion
	{
		int Id { get; }
		string Name { get; }
		string Script { get; }
		IQuestion ToQuestion();
	}

	public interface ICalculatedQuestionCollection : IObjectCollection<ICalculatedQuestion> { }

	public class CalculatedQuestionCollection : ObjectCollection<ICalculatedQuestion>, ICalculatedQuestionCollection { }

	public class CalculatedQuestion : DbObject, ICalculatedQuestion
	{
		public CalculatedQuestion(DbObjectComposite Row) : base(Row) { }

		public string Script { get { return Row.GetString("Script"); } }

		/// <summary>
		/// The name becomes the shortcut and the one Caption field fills both captions.
		/// SubQuestions is preset empty, so the lazy getter does not query questions whose ParentId
		/// is this id.
		/// </summary>
		public IQuestion ToQuestion()
		{
			return new Question
			{
				Id = Id,
				SurveyId = Row.GetInt("SurveyId"),
				Shortcut = Name,
				ShortCaption = Row.GetString("Caption"),
				LongCaption = Row.GetString("Caption"),
				Type = (eQuestionType)Row.GetInt("QuestionType"),
				m_SubQuestions = new QuestionCollection()
			};
		}
	}

	public static class CalculatedQuestionFactory
	{
		public static ICalculatedQuestionCollection GetCollection(int SurveyId, User MyUser)
		{
			CalculatedQuestionCollection c = new CalculatedQuestionCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_CalculatedQuestions", "CalculatedQuestionId", "Shortcut", "SurveyId=? AND isDeleted=0", SurveyId))
				c.Add(new CalculatedQuestion(row));
			return c;
		}
	}
}
