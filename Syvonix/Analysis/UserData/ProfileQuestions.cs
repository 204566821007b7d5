/*
 * Reads question profiles from AV_Survey_Profiles and their question lists from
 * AV_Survey_ProfileQuestions. The factory loads one profile by id, or the non-deleted profiles of
 * a survey. GetQuestions queries the link table and loads each question on every call, so nothing
 * is cached.
 */
using SyvonixCommon;
using SyvonixDAL;
using SyvonixSurvey;
using SyvonixUsers;

namespace Analysis.UserData
{
	/// <summary>A profile: a named list of a survey's questions (AV_Survey_Profiles, AV_Survey_ProfileQuestions).</summary>
	public interface IProfileQuestions : IDbObject
	{
		bool IsDeleted { get; }
		int SurveyId { get; }
		IQuestionCollection GetQuestions();
	}

	public interface IProfileQuestionsCollection : IObjectCollection<IProfileQuestions> { }

	public class ProfileQuestionsCollection : ObjectCollection<IProfileQuestions>, IProfileQuestionsCollection { }

	public class ProfileQuestions : DbObject, IProfileQuestions
	{
		public ProfileQuestions(DbObjectComposite Row) : base(Row)
		{
			IsDeleted = Row.GetBool("isDeleted");
			SurveyId = Row.GetInt("SurveyId");
		}

		public int SurveyId { get; private set; }

		/// <summary>The profile's questions, in the profile's order.</summary>
		public IQuestionCollection GetQuestions()
		{
			IQuestionCollection questions = QuestionFactory.GetCollection();
			// Rows are ordered by Position; QuestionId is passed as the id column, so row.Id is
			// the question's id.
			foreach (DbObjectComposite row in DbObjectComposite.LoadOrdered("AV_Survey_ProfileQuestions", "QuestionId", "QuestionId", "SurveyProfileId=?", "Position", Id))
			{
				IQuestion q = QuestionFactory.GetQuestion(row.Id);
				// A linked question that no longer loads is skipped, so the result can be shorter
				// than the profile's link rows.
				if (q != null) questions.Add(q);
			}
			return questions;
		}
	}

	public static class ProfileQuestionsFactory
	{
		public static IProfileQuestions GetProfile(int ProfileId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Survey_Profiles", "SurveyProfileId", "SurveyProfileName", ProfileId);
			// Unlike GetCollection, this does not exclude deleted profiles; callers check
			// IsDeleted.
			return row == null ? null : new ProfileQuestions(row);
		}

		public static IProfileQuestionsCollection GetCollection(int SurveyId, User MyUser)
		{
			ProfileQuestionsCollection c = new ProfileQuestionsCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_Profiles", "SurveyProfileId", "SurveyProfileName", "SurveyId=? AND isDeleted=0", SurveyId))
				c.Add(new ProfileQuestions(row));
			return c;
		}
	}
}
