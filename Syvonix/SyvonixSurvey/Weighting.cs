/*
 * Loads a survey's weightings from AV_Survey_Weightings through DbObjectComposite, naming each by
 * its Caption column, and wraps each row in a Weighting that copies its deleted flag, survey id
 * and question id. GetCollection lists only the survey's rows not marked deleted. GetWeighting
 * reads one row by id with no deleted filter of its own and gives null when none is found.
 * GetNoWeighting builds a Weighting with id -1 that has no row behind it.
 */
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixSurvey
{
	/// <summary>A weighting of a survey's interviews (AV_Survey_Weightings): the weight of an interview is the factor of its response to the weighting's question (AV_Survey_WeightingFactors).</summary>
	public interface IWeighting : IDbObject
	{
		bool IsDeleted { get; }
		int SurveyId { get; }
		int QuestionId { get; }
	}

	public interface IWeightingCollection : IObjectCollection<IWeighting> { }

	public class WeightingCollection : ObjectCollection<IWeighting>, IWeightingCollection { }

	public class Weighting : DbObject, IWeighting
	{
		/// <summary>
		/// Used by GetNoWeighting for a weighting with no row, so its SurveyId and QuestionId stay
		/// 0.
		/// </summary>
		public Weighting() { }

		public Weighting(DbObjectComposite Row) : base(Row)
		{
			IsDeleted = Row.GetBool("isDeleted");
			SurveyId = Row.GetInt("SurveyId");
			QuestionId = Row.GetInt("QuestionId");
		}

		public int SurveyId { get; set; }
		public int QuestionId { get; set; }
	}

	public static class WeightingFactory
	{
		/// <summary>The choice of no weighting (id -1).</summary>
		public static IWeighting GetNoWeighting()
		{
			return new Weighting { Id = -1, Name = "No weighting" };
		}

		public static IWeighting GetWeighting(int WeightingId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Survey_Weightings", "WeightingId", "Caption", WeightingId);
			return row == null ? null : new Weighting(row);
		}

		public static IWeightingCollection GetCollection(int SurveyId, User MyUser)
		{
			WeightingCollection c = new WeightingCollection();
			// The ? takes SurveyId.
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_Weightings", "WeightingId", "Caption", "SurveyId=? AND isDeleted=0", SurveyId))
				c.Add(new Weighting(row));
			return c;
		}
	}
}
