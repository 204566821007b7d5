using SyvonixDAL;

namespace SyvonixSurvey
{
	/// <summary>Gives the surveys of the product's database. The 006 members are in SurveyFactory.Embed.cs.</summary>
	public partial class SurveyFactory
	{
		/// <summary>The surveys that are not deleted.</summary>
		public static ISurveyCollection GetCollection()
		{
			SurveyCollection surveys = new SurveyCollection();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Surveys", "SurveyId", "SurveyName", "IsDeleted=0"))
				surveys.Add(new Survey { Id = row.Id, Name = row.Name, Description = row.GetString("SurveyDescription") });
			return surveys;
		}
	}
}
