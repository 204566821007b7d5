using SyvonixDAL;
using System;
using System.Data;

namespace SyvonixSurvey
{
	public static partial class SurveyFactory
	{
		/// <summary>All the surveys that are not deleted, by id; empty when the database cannot be read.</summary>
		public static ISurveyCollection GetCollection()
		{
			return GetCollection(false);
		}

		/// <summary>The surveys by id, the deleted ones too when WithDeleted is set.</summary>
		static ISurveyCollection GetCollection(bool WithDeleted)
		{
			SurveyCollection surveys = new SurveyCollection();
			using (Query q = QueryFactory.GetQuery())
			{
				DataTable t = q.LastException == null ? q.GetSchemaTable("SELECT SurveyId, SurveyName, SurveyDescription FROM AV_Surveys" + (WithDeleted ? "" : " WHERE isDeleted=0") + " ORDER BY SurveyId") : null;
				if (t != null)
					foreach (DataRow r in t.Rows)
						surveys.Add(new Survey { Id = Convert.ToInt32(r["SurveyId"]), Name = r["SurveyName"] as string ?? "", Description = r["SurveyDescription"] as string ?? "" });
			}
			return surveys;
		}
	}
}
