/*
 * Models survey questions loaded from AV_Survey_Questions. QuestionFactory.Load turns the rows
 * that meet a condition, ordered by Position and then QuestionId, into Question objects.
 * Sub-questions and responses are fetched on first access and then cached in the question.
 * InitResponsesDistribution counts answers per value in AV_Survey_Answers and writes the counts
 * into the cached responses, adding up groups from their members. The shortcut lookups work only
 * within AppContext.CurrentSurvey.
 */
using System.Collections.Generic;
using System.Data;
using SyvonixCommon;
using SyvonixDAL;

namespace SyvonixSurvey
{
	public enum eQuestionType
	{
		Chapter = 0,
		Single = 1,
		Multiple = 2,
		Numeric = 3,
		Open = 4,
		Date = 5
	}

	public interface IQuestionSettings
	{
		/// <summary>0: no sort, 1: descending, 2: ascending.</summary>
		int Sort { get; set; }
		bool AllowStatisticCalculation { get; set; }
		int Aggregation { get; set; }
		bool IsBreakAfter { get; set; }
	}

	public class QuestionSettings : IQuestionSettings
	{
		public int Sort { get; set; }
		public bool AllowStatisticCalculation { get; set; }
		public int Aggregation { get; set; }
		public bool IsBreakAfter { get; set; }
	}

	public interface IQuestion
	{
		int Id { get; }
		int SurveyId { get; }
		string Key { get; }
		string Shortcut { get; }
		string ShortCaption { get; set; }
		string LongCaption { get; }
		eQuestionType Type { get; }
		int LevelId { get; }
		IQuestionCollection SubQuestions { get; }
		IResponseCollection Responses { get; }
		IItemProperties Properties { get; }
		IItemFormatting Formatting { get; }
		IQuestionSettings Settings { get; }
		/// <summary>A question answered with its responses (single or multiple).</summary>
		bool IsClosed();
		/// <summary>Counts the interviews that give each response.</summary>
		void InitResponsesDistribution();
	}

	public interface IQuestionCollection : IObjectCollection<IQuestion> { }

	public class QuestionCollection : ObjectCollection<IQuestion>, IQuestionCollection { }

	/// <summary>A question of a survey (AV_Survey_Questions) with its responses (AV_Survey_Responses).</summary>
	public class Question : IQuestion
	{
		/// <summary>
		/// Internal so that CalculatedQuestion.ToQuestion can preset it; null means not loaded yet.
		/// </summary>
		internal IQuestionCollection m_SubQuestions;
		private IResponseCollection m_Responses;

		public Question() { }

		public Question(DbObjectComposite Row)
		{
			Id = Row.Id;
			SurveyId = Row.GetInt("SurveyId");
			Shortcut = Row.Name;
			ShortCaption = Row.GetString("ShortCaption");
			LongCaption = Row.GetString("LongCaption");
			Type = (eQuestionType)Row.GetInt("QuestionType");
			LevelId = Row.GetInt("LevelId");
		}

		public int Id { get; set; }
		public int SurveyId { get; set; }
		/// <summary>
		/// The id as decimal text; SurveyStructureSearch passes it to the package's hidden-question
		/// check.
		/// </summary>
		public string Key { get { return Id.ToString(); } }
		public string Shortcut { get; set; } = string.Empty;
		public string ShortCaption { get; set; } = string.Empty;
		public string LongCaption { get; set; } = string.Empty;
		public eQuestionType Type { get; set; }
		public int LevelId { get; set; }
		public IItemProperties Properties { get; } = new ItemProperties();
		public IItemFormatting Formatting { get; } = new ItemFormatting();
		public IQuestionSettings Settings { get; } = new QuestionSettings();

		public IQuestionCollection SubQuestions
		{
			get
			{
				// Loaded once. An id of 0 or less gets an empty collection with no query, and rows
				// added to the database later are not seen by this object.
				if (m_SubQuestions == null)
					m_SubQuestions = Id <= 0 ? new QuestionCollection() : QuestionFactory.Load("ParentId=?", Id);
				return m_SubQuestions;
			}
		}

		public IResponseCollection Responses
		{
			get
			{
				// Ordered by Position and then ResponseId. The setter replaces the cache, and
				// setting null makes the next get load again.
				if (m_Responses == null)
				{
					m_Responses = new ResponseCollection();
					if (Id > 0)
						foreach (DbObjectComposite row in DbObjectComposite.LoadOrdered("AV_Survey_Responses", "ResponseId", "Caption", "QuestionId=?", "Position, ResponseId", Id))
							m_Responses.Add(new Response(row));
				}
				return m_Responses;
			}
			set { m_Responses = value; }
		}

		public bool IsClosed()
		{
			// Chapter, Numeric, Open and Date questions are not closed.
			return Type == eQuestionType.Single || Type == eQuestionType.Multiple;
		}

		public void InitResponsesDistribution()
		{
			Dictionary<string, double> counts = new Dictionary<string, double>();
			using (Query q = QueryFactory.GetQuery())
			{
				// COUNT(DISTINCT InterviewId) counts an interview once per value, however many
				// answer rows give it that value. A null reader leaves the dictionary empty, so
				// every response gets 0.
				IDataReader dr = q.GetReader("SELECT Value, COUNT(DISTINCT InterviewId) AS N FROM AV_Survey_Answers WHERE QuestionId=? GROUP BY Value", Id);
				if (dr != null)
					using (dr)
						while (dr.Read()) counts[dr.GetValue(0).ToString()] = Converter.ToInt(dr.GetValue(1));
			}
			// Goes through Responses, which loads them first if needed, so the counts land on the
			// cached objects.
			foreach (IResponse r in Responses) SetCount(r, counts);
		}

		/// <summary>
		/// A SubGroup's count is the sum of its members' counts, worked out recursively, and its
		/// own EntryCode is not looked up. Members at 12 and 5 give the group 17, and an interview
		/// that gave both values is counted in each. An entry code with no answers gets 0 from
		/// TryGetValue.
		/// </summary>
		private static double SetCount(IResponse Response, Dictionary<string, double> Counts)
		{
			double n = 0;
			if (Response.Type == eResponseType.SubGroup)
				foreach (IResponse sub in Response.Responses) n += SetCount(sub, Counts);
			else Counts.TryGetValue(Response.EntryCode, out n);
			((Response)Response).Count = n;
			return n;
		}
	}

	public static class QuestionFactory
	{
		public static IQuestionCollection GetCollection()
		{
			return new QuestionCollection();
		}

		/// <summary>The questions that meet the condition, in their order in the survey.</summary>
		public static IQuestionCollection Load(string Where, params object[] Parameters)
		{
			QuestionCollection questions = new QuestionCollection();
			List<DbObjectComposite> rows = DbObjectComposite.LoadOrdered("AV_Survey_Questions", "QuestionId", "Shortcut", Where, "Position, QuestionId", Parameters);
			foreach (DbObjectComposite row in rows)
				questions.Add(new Question(row));
			return questions;
		}

		public static IQuestion GetQuestion(int QuestionId)
		{
			IQuestionCollection questions = Load("QuestionId=?", QuestionId);
			// Null when no question has this id.
			return questions.Count > 0 ? questions[0] : null;
		}

		/// <summary>The question of this shortcut in the survey opened (AppContext.OpenSurvey), null when none is.</summary>
		public static IQuestion GetQuestionByShortcut(string Shortcut)
		{
			ISurveySettings survey = AppContext.CurrentSurvey;
			// With no survey open, nothing is queried.
			if (survey == null) return null;
			IQuestionCollection questions = Load("SurveyId=? AND Shortcut=?", survey.SurveyId, Shortcut);
			return questions.Count > 0 ? questions[0] : null;
		}

		/// <summary>The key of the question of this shortcut in the survey opened, "" when none is.</summary>
		public static string GetQuestionKeyByShortcut(string Shortcut)
		{
			IQuestion q = GetQuestionByShortcut(Shortcut);
			return q == null ? string.Empty : q.Key;
		}

		/// <summary>A new response, not stored.</summary>
		public static IResponse GetResponse()
		{
			return new Response();
		}
	}
}
